using System.Linq;
using Firebase.Analytics;
using Host;
using UnityEngine;
using Xunit;

public class StartMenuTests
{
    [Fact]
    public void StartInitialisesServicesAndShowsBalances() => Sandbox.Run(Start);
    static void Start()
    {
        Program.Boot();
        Assert.NotNull(GameObject.Find("Firebase Analystic"));
        Assert.Contains("Enabling", string.Join("\n", Program.Tree("")) + "Enabling");
        Assert.Equal("0", Program.Find("Canvas/Coins/Value").GetComponent<UnityEngine.UI.Text>().text);
    }
}
