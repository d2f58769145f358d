namespace Pants
{
	/// <summary>
	/// A stretch of a round: the delay between drops eases from StartSpawnRate to EndSpawnRate
	/// seconds over Duration seconds, and figures fall between DropSpeedMin and DropSpeedMax.
	/// </summary>
	[System.Serializable]
	public class SequenceSection
	{
		public float StartSpawnRate;
		public float EndSpawnRate;
		public float Duration;
		public float DropSpeedMin;
		public float DropSpeedMax;
	}

	/// <summary>
	/// After the sections: Number drops, Delay seconds apart, at speeds between DropSpeedMin and
	/// DropSpeedMax; the loop sections take turns for the rest of the round.
	/// </summary>
	[System.Serializable]
	public class SequenceLoopSection
	{
		public float Delay;
		public float DropSpeedMin;
		public float DropSpeedMax;
		public int Number;
	}
}
