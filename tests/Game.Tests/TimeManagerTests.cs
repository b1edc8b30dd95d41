/*
 * Checks TimeManager's clock and its time-of-day and season lookups against fixed timestamp
 * strings. The first test resets Engine and sets a base time before counting frames, so the frames
 * alone move the clock.
 */
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>The game's clock: the server's time, carried on by the frames that pass.</summary>
	public class TimeManagerTests
	{
		[Fact]
		public void ServerTimeAdvancesWithTheFramesAndBoundsPeriods()
		{
			Engine.Reset();
			TimeManager.SetBaseTime("2026-12-10 23:59:59");
			// Thirty frames are expected to add exactly one second, taking the clock from one
			// second before midnight to midnight.
			for (int i = 0; i < 30; i++) Engine.RunFrame();

			Assert.Equal("2026-12-11 00:00:00", TimeManager.GetNowTime());
			// Both bounds count as inside. A start one second after now is outside even with a
			// null end.
			Assert.True(TimeManager.IsPeriod("2026-12-11 00:00:00", "2026-12-11 00:00:00"));
			Assert.False(TimeManager.IsPeriod("2026-12-11 00:00:01", null));
			// DiffTime gives the target minus now: one minute ahead is 60 seconds.
			Assert.Equal(TimeSpan.FromSeconds(60), TimeManager.DiffTime("2026-12-11 00:01:00"));
		}

		[Fact]
		public void TimeZoneAndSeasonChangeAtTheirFirstMinuteAndDay()
		{
			Assert.Equal(TimeManager.TIME_ZONE.NIGHT, TimeManager.GetTimeZone("2026-12-10 02:59:00"));
			Assert.Equal(TimeManager.TIME_ZONE.EARLY_MORNING, TimeManager.GetTimeZone("2026-12-10 03:00:00"));
			Assert.Equal(TimeManager.TIME_ZONE.EVENING, TimeManager.GetTimeZone("2026-12-10 18:59:00"));
			Assert.Equal(TimeManager.SEASON.WINTER, TimeManager.GetSeason("2026-02-28 12:00:00"));
			Assert.Equal(TimeManager.SEASON.SPRING, TimeManager.GetSeason("2026-03-01 12:00:00"));
		}
	}
}
