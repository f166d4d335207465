using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Program;

public class GameTests
{
    static readonly Vector2[] startRow = Enumerable.Range(0, 12).Select(i => new Vector2(-3.5f + i, -0.5f)).ToArray();

    static Vector2[] Turf() => SceneManager.objects.Where(o => o.name == "Turf").Select(o => o.transform.position).ToArray();

    [Fact]
    public void RunStarts()
    {
        Load();
        Assert.Equal(startRow, Turf());
        Assert.Equal(new Vector2(0, 1), car.transform.position);
        Assert.Equal("Score: 0", Words("Score"));
        Assert.Null(GameObject.Find("GameOverMenu"));
    }
}
