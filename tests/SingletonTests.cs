/*
 * Checks the three singleton helpers. MonoSingleton makes its own named object, runs Init once and
 * makes a new object after the old one is destroyed. MonoSingletonScene uses a component already
 * placed in the scene before making its own object. SingletonProvider keeps one instance until it
 * is set to null.
 */
using UnityEngine;
using Xunit;

public class SingletonTests
{
    class Counted : MonoSingleton<Counted>
    {
        public int inits;
        /// <summary>
        /// Counting calls shows that Init runs once per instance.
        /// </summary>
        public override void Init() { inits++; }
    }

    class InScene : MonoSingletonScene<InScene>
    {
        public int inits;
        public override void Init() { inits++; }
    }

    [Fact]
    public void MonoSingletonMakesItsObjectOnceAndAnewAfterDestroy()
    {
        World.Start();
        Counted first = MonoSingleton<Counted>.Instance;
        Assert.Same(first, MonoSingleton<Counted>.Instance);
        Assert.Equal(1, first.inits);
        Assert.NotNull(GameObject.Find("_Singleton_" + typeof(Counted)));

        // IsInstance is checked without stepping a frame after the destroy.
        Object.Destroy(first.gameObject);
        Assert.False(MonoSingleton<Counted>.IsInstance());
        Counted second = MonoSingleton<Counted>.Instance;
        Assert.NotSame(first, second);
        Assert.Equal(1, second.inits);
    }

    [Fact]
    public void MonoSingletonSceneTakesTheScenesObjectFirst()
    {
        World.Start();
        // The component added to a scene object becomes the instance, with Init run once.
        InScene placed = new GameObject("Placed").AddComponent<InScene>();
        Assert.Same(placed, MonoSingletonScene<InScene>.Instance);
        Assert.Equal(1, placed.inits);

        Object.Destroy(placed.gameObject);
        InScene made = MonoSingletonScene<InScene>.Instance;
        // Once the placed object is destroyed, the next instance lives on a new object named after
        // the type.
        Assert.Equal("_SingletonScene_" + typeof(InScene), made.name);
    }

    [Fact]
    public void SingletonProviderKeepsOneInstanceUntilCleared()
    {
        FKPClassPC first = SingletonProvider<FKPClassPC>.Instance;
        Assert.Same(first, SingletonProvider<FKPClassPC>.Instance);
        // Setting null makes the next read create a fresh instance.
        SingletonProvider<FKPClassPC>.Instance = null;
        Assert.NotSame(first, SingletonProvider<FKPClassPC>.Instance);
    }
}
