/*
 * Unit tests of Clockdisp timing and Form1.Wrap line splitting, run without a game form.
 */
using System;
using Xunit;

namespace CryptoGraph.Tests
{
	public class RuleTests
	{
		[Fact]
		public void TheClockStartsAtZeroCountsSecondsAndTakesAddedMinutes()
		{
			Clockdisp clock = new Clockdisp();
			// Minutes added before start do not count: the time is zero at start and one second
			// after the first tick.
			clock.addMinutes(3);
			clock.start();
			Assert.Equal(TimeSpan.Zero, clock.getTime());
			Game.Pump(() => clock.getTime() != TimeSpan.Zero);
			Assert.Equal(TimeSpan.FromSeconds(1), clock.getTime());
			clock.addMinutes(3);
			Assert.Equal(new TimeSpan(0, 3, 1), clock.getTime());
			clock.stop();
			Assert.False(clock.running());
		}

		[Fact]
		public void WrapSplitsOnSpacesDropsEmptyPiecesAndGivesALongWordItsOwnLine()
		{
			// At width 8, the double space yields an empty piece that is dropped. The 12-letter
			// word gets its own line despite exceeding the width.
			Assert.Equal(new[] { "AB CD", "EFGHIJKLMNOP", "QR S" }, Form1.Wrap("AB  CD EFGHIJKLMNOP QR S", 8));
		}
	}
}
