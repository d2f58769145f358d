// Stand-in for the Clipper polygon library: only the point type that two using-aliases name.
namespace ClipperLib
{
	public struct IntPoint
	{
		public long X;
		public long Y;
	}
}
