using System;

namespace CryptoGraph
{
	/// <summary>
	/// The player's record as kept in the registry: puzzles completed, the best time and the total
	/// time of all completed puzzles.
	/// </summary>
	public struct Stats
	{
		public int Completed;
		public TimeSpan BestTime;
		public TimeSpan TotTime;
	}
}
