using System.Text;
using System.Text.RegularExpressions;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game afresh and gives it the commands a player would type.</summary>
public class GameTests
{
	static string go(params string[] commands)
	{
		StringBuilder output = new StringBuilder();
		foreach (string c in commands)
			output.Append(Example.command(c));
		return output.ToString();
	}

	static int score(string shown)
	{
		return int.Parse(Regex.Match(shown, @"score (\d+)").Groups[1].Value);
	}

	[Fact]
	public void startsAndARaceGetsUnderWay()
	{
		Example.start(false);
		Assert.Contains("transMain", go("show"));
		Assert.Contains("transTaptoStart", go("tap onClickMainPlay", "tap onClickSelectTrack1", "tap onClickLoadLevel", "wait 1", "show"));
		string race = go("tap onClickTap2Start", "wait 6", "show");
		Assert.StartsWith("scene 1", race);
		Assert.Contains("player RACE", race);
		Assert.True(score(race) > 0 && score(go("wait 1", "show")) > score(race));
	}
}
