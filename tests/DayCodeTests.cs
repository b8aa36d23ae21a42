using Xunit;

namespace PelviRel.Tests
{
	public class DayCodeTests
	{
		[Fact]
		public void PlanDayCodeRoundTrip()
		{
			Day day = new Day(null, 2026, 3, 2);
			day.Decode("P1E03C01E0B03CR01E");
			Assert.Equal(Day.Type.Work, day.mType);
			Assert.Equal(480, day.mFromTime);
			Assert.Equal(960, day.mToTime);
			Assert.Equal(Day.ExtraTime.Basic, day.mExtraTime);
			Assert.Equal(60, day.mExtraTimeLength);
			Assert.Equal(Day.SpecialTime.Receipt, day.mSpecialTime);
			day.Code();
			Assert.Equal("P1E03C01E0B03CR01E", day.mDayCode);
		}
	}
}
