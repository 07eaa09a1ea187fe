using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LongRunTests
{
    // A run of about 90 s after the tutorial, through curves, gaps and obstacles, to a score past 1,500.
    const string Route = "wait 3;click OnButtonStartClicked;wait 1;wait 1;wait 1;wait 1;wait 1;wait 1;wait 1;wait 1;wait 1;wait 0.05;touch right;wait 0.66667;release right;wait 1;wait 1;wait 1;wait 1;wait 1;wait 0.95;jump;wait 0.96667;wait 1;wait 1;wait 1;wait 0.4;jump;wait 0.96667;wait 0.83333;jump;wait 0.96667;wait 1;wait 1;wait 1;wait 1;wait 0.15;jump;wait 0.96667;wait 1;wait 0.06667;touch right;wait 0.02;release right;wait 0.01333;touch right;wait 0.58333;release right;wait 1;wait 1;wait 1;wait 1;wait 0.1;jump;wait 0.96667;wait 0.58333;jump;wait 0.96667;wait 1;wait 1;wait 1;wait 0.65;jump;wait 0.96667;wait 1;wait 1;wait 1;wait 0.31666;jump;wait 0.96667;wait 0.44166;touch right;wait 0.06;release right;wait 0.34833;touch left;wait 0.5;release left;wait 1;wait 1;wait 1;wait 1;wait 0.95;jump;wait 0.96667;wait 0.68333;touch left;wait 0.41667;release left;wait 1;wait 1;wait 1;wait 0.53333;jump;wait 0.96667;wait 0.05;jump;wait 0.96667;wait 0.35;touch right;wait 0.02;release right;wait 0.29667;touch right;wait 0.56667;release right;wait 1;wait 1;wait 1;wait 1;wait 0.73333;jump;wait 0.96667;wait 0.7;touch left;wait 0.43333;release left;wait 1;wait 1;wait 1;wait 1;wait 0.48333;jump;wait 0.96667;wait 1;wait 0.15;jump;wait 0.96667;wait 0.23333;jump;wait 0.96667;wait 1;wait 1;wait 0.2;jump;wait 0.96667;wait 0.31666;touch right;wait 0.08;release right;wait 0.20333;touch right;wait 0.6;release right;wait 1;wait 1;wait 1;wait 0.1;jump;wait 0.96667;wait 0;jump;wait 0.96667;wait 1;wait 1;wait 1;wait 1;wait 0.68333";

    [Fact]
    public void DayNightCameraAndEffectsRunALongRunWithoutError()
    {
        Play.AfterTutorial();
        HashSet<float> hours = new HashSet<float>();
        int footDust = 0, cloudSmoke = 0;
        string output = "";
        foreach (string line in Route.Split(';'))
        {
            output += Play.Run(line);
            hours.Add(Mathf.Round(SunFollow._this.CurrentTime));
            footDust += ParticalFootManager._this.GetComponentsInChildren<ParticalFoot>().Length;
            cloudSmoke += ParticalCloudSmokeManager._this.GetComponentsInChildren<ParticalCloudSmoke>().Length;
        }
        Assert.DoesNotContain("exception", output);
        Assert.True(MainCharacter._this.GetCurrentScore() > 1500);
        Assert.True(hours.Count > 10, "the day moves on through the run");
        Assert.True(footDust > 0, "foot steps raise dust");
        Assert.True(cloudSmoke > 0, "clouds puff on the way");
        Assert.Contains("GameOver1TextDie", Play.Run("wait 1", "show"));
    }
}
