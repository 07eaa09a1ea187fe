/*
 * Plays one long scripted route after the tutorial and samples the day-night clock and the two
 * particle managers after every command. The run must reach a score over 1,500 without any
 * exception text, with the time of day moving and both effects appearing. It ends on the game-over
 * text.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LongRunTests
{
    // A run of about 90 s after the tutorial, through curves, gaps and obstacles, to a score past 1,500.
    const string Route = "wait 3;click OnButtonStartClicked;wait 9.05;touch left;wait 0.66667;release left;wait 5.93333;jump;wait 4.36667;jump;wait 1.78333;jump;wait 5.11667;jump;wait 2.05;touch right;wait 0.01667;release right;wait 0.01667;touch left;wait 0.58333;release left;wait 4.01667;jump;wait 1.55;jump;wait 1.83333;touch right;wait 0.16667;release right;wait 2.58333;jump;wait 4.28333;jump;wait 1.41667;touch right;wait 0.06667;release right;wait 0.33333;touch right;wait 0.56667;release right;wait 4.93333;jump;wait 1.66667;touch right;wait 0.51667;release right;wait 3.53333;jump;wait 1.01667;jump;wait 1.31667;touch right;wait 0.01667;release right;wait 0.3;touch left;wait 0.56667;release left;wait 1.6;touch right;wait 0.13333;release right;wait 2.88333;jump;wait 1.66667;touch left;wait 0.48333;release left;wait 4.53333;jump;wait 2.11667;jump;wait 1.18333;jump;wait 1.85;touch right;wait 0.11667;release right;wait 1.18333;jump;wait 1.28333;touch right;wait 0.08333;release right;wait 0.1;touch right;wait 0.6;release right;wait 2.88333;jump;wait 0.95;jump;wait 1.51667;touch left;wait 0.63333;release left;wait 4.2;jump;wait 5.35";

    [Fact]
    public void DayNightCameraAndEffectsRunALongRunWithoutError()
    {
        Play.AfterTutorial();
        HashSet<float> hours = new HashSet<float>();
        int footDust = 0, cloudSmoke = 0;
        string output = "";
        // Running the route one command at a time lets the loop sample the sun and the particles
        // between commands; a single Run call would give only the final state.
        foreach (string line in Route.Split(';'))
        {
            output += Play.Run(line);
            // Rounding to whole hours means more than 10 distinct values need the clock to pass
            // through more than 10 hours during the route.
            hours.Add(Mathf.Round(SunFollow._this.CurrentTime));
            // Live children are counted at each sample and summed, so any one moment with dust or
            // smoke makes the total positive.
            footDust += ParticalFootManager._this.GetComponentsInChildren<ParticalFoot>().Length;
            cloudSmoke += ParticalCloudSmokeManager._this.GetComponentsInChildren<ParticalCloudSmoke>().Length;
        }
        Assert.DoesNotContain("exception", output);
        Assert.True(MainCharacter._this.GetCurrentScore() > 1500);
        Assert.True(hours.Count > 10, "the day moves on through the run");
        Assert.True(footDust > 0, "foot steps raise dust");
        Assert.True(cloudSmoke > 0, "clouds puff on the way");
        // One more second after the route's last wait must show the death text of the game-over
        // screen.
        Assert.Contains("GameOver1TextDie", Play.Run("wait 1", "show"));
    }
}
