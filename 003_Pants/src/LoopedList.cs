/// <summary>
/// A circular list: each node's Next and Previous wrap round, and First may be moved to any node.
/// Last is the node before First.
/// </summary>
public class LoopedList<T>
{
	public LoopedListNode<T> First { get; set; }

	public LoopedListNode<T> Last
	{
		get { return First != null ? First.Previous : null; }
	}

	/// <summary>
	/// Adds the value before First, so that it becomes Last.
	/// </summary>
	public void AddLast(T value)
	{
		LoopedListNode<T> node = new LoopedListNode<T>(value);
		if (First == null)
		{
			node.Next = node;
			node.Previous = node;
			First = node;
		}
		else
		{
			LoopedListNode<T> last = First.Previous;
			node.Previous = last;
			node.Next = First;
			last.Next = node;
			First.Previous = node;
		}
	}
}

public class LoopedListNode<T>
{
	public LoopedListNode(T value)
	{
		Value = value;
	}

	public T Value { get; set; }
	public LoopedListNode<T> Next { get; internal set; }
	public LoopedListNode<T> Previous { get; internal set; }
}
