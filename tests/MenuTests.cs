using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void PlayShowsLoadingThenTheGarage()
    {
        Host.Start();
        Run("tap Canvas/Play");
        Assert.Equal("loading...", TextOf("Canvas/UILoading/Loading/Text"));
        Run("wait 0.5");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(Object.FindObjectOfType<VehicleSelectMenu>());
    }
}
