/*
 * Runs the Example program's entry point with no arguments and parses the six status lines it
 * prints. It checks that speed, distance and z rise on every line, and that the car is at x 0 on
 * the fifth line and to the right on the sixth.
 */
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

public class ExampleTests : SceneTest
{
    [Fact]
    public void DrivingScenePrintsRisingSpeedGrowingDistanceAndTheCarMovingAlong()
    {
        string printed = Printed(() => Assembly.Load("Example").EntryPoint.Invoke(null, new object[] { new string[0] }));

        Match[] seconds = Regex.Matches(printed, @"(\d+) km/h\s+(\d+) m\s+car at \((\S+), \S+, (\S+)\)").ToArray();
        Assert.Equal(6, seconds.Length);
        float[] Column(int group) => seconds.Select(m => float.Parse(m.Groups[group].Value)).ToArray();
        float[] speed = Column(1), distance = Column(2), x = Column(3), z = Column(4);
        for (int i = 1; i < 6; i++)
        {
            Assert.True(speed[i] > speed[i - 1] && distance[i] > distance[i - 1] && z[i] > z[i - 1], printed);
        }
        Assert.True(x[4] == 0 && x[5] > 0, printed);
    }
}
