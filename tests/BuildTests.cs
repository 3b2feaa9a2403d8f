using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BuildTests
{
    [Fact]
    public void DimLightsPulsesItsLight()
    {
        Host.Reset();
        GameObject go = new GameObject("PulseLight", typeof(Light), typeof(DimLights));
        Light pulse = go.GetComponent<Light>();
        go.GetComponent<DimLights>().pulse = pulse;

        Host.Frame(0);
        Assert.Equal(1, pulse.intensity, 4);
        Host.Frame(0.5f);
        Assert.Equal(0, pulse.intensity, 4);
        Host.Frame(0.5f);
        Assert.Equal(1, pulse.intensity, 4);
    }

    [Fact]
    public void ToolboxKeepsItsComponentsAndDestroysASecondToolbox()
    {
        Host.Reset();
        AccessoryManager manager = Toolbox.RegisterComponent<AccessoryManager>();
        Assert.Same(manager, Toolbox.RegisterComponent<AccessoryManager>());

        Host.RegisterScene("Second", () => new GameObject("SecondToolbox", typeof(Toolbox)));
        SceneManager.LoadScene("Second");
        Host.Frame(0.02f);
        Assert.NotNull(Host.Find("SecondToolbox"));
        // The second Toolbox still exists after the frame that loads the scene and is gone after
        // the next one, so its removal shows up one frame late.
        Host.Frame(0.02f);

        Assert.Null(Host.Find("SecondToolbox"));
        Assert.Single(Object.FindObjectsOfType<Toolbox>());
        Assert.Same(manager, Toolbox.RegisterComponent<AccessoryManager>());
    }
}
