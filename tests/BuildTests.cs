/*
 * Checks shared building blocks: how the generic singleton base finds, creates and stops creating
 * its instance, SiMutex ownership, id-only equality of BaseDTO subclasses, and the counters
 * GlobalSettings keeps in PlayerPrefs. Each singleton test uses its own subclass and calls
 * Engine.Reset() first, so the scene starts empty.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// One closed generic type per singleton test, so each test reads its own per-type Instance.
/// </summary>
public class FoundSingleton : SingletonMonoBehaviour<FoundSingleton> { }
public class AddedSingleton : SingletonMonoBehaviour<AddedSingleton> { }
public class QuittingSingleton : SingletonMonoBehaviour<QuittingSingleton> { }

public class BuildTests
{
    class Record : BaseDTO
    {
        public Record() { }
        public Record(int id, string title) : base(id, title) { }
    }

    [Fact]
    public void SingletonFindsTheSceneInstance()
    {
        Engine.Reset();
        var existing = new GameObject("Manager").AddComponent<FoundSingleton>();

        Assert.Same(existing, FoundSingleton.Instance);
        // When a scene instance already exists, reading Instance must not create a Scripts object.
        Assert.Null(GameObject.Find("Scripts"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void SingletonIsAddedToTheScriptsObject(bool scriptsExists)
    {
        Engine.Reset();
        GameObject scripts = scriptsExists ? new GameObject("Scripts") : null;

        AddedSingleton instance = AddedSingleton.Instance;

        Assert.NotNull(instance);
        Assert.Equal("Scripts", instance.gameObject.name);
        // An existing Scripts object is reused rather than a second one being made.
        if (scriptsExists) Assert.Same(scripts, instance.gameObject);
        // A second read returns the same component and only one exists, so creation happens once.
        Assert.Same(instance, AddedSingleton.Instance);
        Assert.Single(Object.FindObjectsOfType<AddedSingleton>());
    }

    [Fact]
    public void SingletonCreatesNothingOnceQuittingStarts()
    {
        Engine.Reset();
        Assert.NotNull(QuittingSingleton.Instance);

        Engine.Quit();

        Assert.True(QuittingSingleton.Instance == null);
        Assert.Null(GameObject.Find("Scripts"));
        Assert.Empty(Object.FindObjectsOfType<QuittingSingleton>());
        // Reset again so the quitting state does not carry into later tests.
        Engine.Reset();
    }

    [Fact]
    public void MutexRefusesEveryLockWhileHeldAndOnlyTheOwnerUnlocks()
    {
        var mutex = new SiMutex();
        object owner = new object(), other = new object();

        Assert.True(mutex.Lock(owner));
        // A held lock refuses even its own owner, so Lock does not nest.
        Assert.False(mutex.Lock(owner));
        Assert.False(mutex.Lock(other));

        // Unlock by a non-owner or by null is ignored and the owner keeps the lock.
        mutex.Unlock(other);
        mutex.Unlock(null);
        Assert.True(mutex.IsOwner(owner));
        Assert.False(mutex.Lock(other));

        mutex.Unlock(owner);
        Assert.False(mutex.IsOwner(owner));
        Assert.True(mutex.Lock(other));
        Assert.True(mutex.IsOwner(other));
    }

    /// <summary>
    /// Only the id decides ==, !=, Equals and the hash set lookup: titles differ in the equal
    /// cases, and two ids of -1 are equal too.
    /// </summary>
    [Theory]
    [InlineData(3, "a", 3, "b", true)]
    [InlineData(3, "a", 4, "a", false)]
    [InlineData(-1, "a", -1, "b", true)]
    public void DtosAreEqualAndHashedByIdAlone(int id1, string title1, int id2, string title2, bool equal)
    {
        var a = new Record(id1, title1);
        var b = new Record(id2, title2);

        Assert.Equal(equal, a == b);
        Assert.Equal(!equal, a != b);
        Assert.Equal(equal, a.Equals((object)b));
        Assert.Equal(equal, new HashSet<BaseDTO> { a }.Contains(b));
        Assert.False(a == null);
        Assert.False(a.Equals(null));
        Assert.True((Record)null == null);
    }

    [Fact]
    public void PlayTimeAndSessionCountersAccumulate()
    {
        // Cleared first so every counter starts at zero: 30 + 12 reads 42, two increments read 2,
        // an unknown key reads 0.
        PlayerPrefs.DeleteAll();

        Assert.Equal(0, GlobalSettings.GetLocalPlayTime("play"));
        GlobalSettings.AddLocalPlayTime("play", 30);
        GlobalSettings.AddLocalPlayTime("play", 12);
        GlobalSettings.AddLocalSessionCount("sessions");
        GlobalSettings.AddLocalSessionCount("sessions");

        Assert.Equal(42, GlobalSettings.GetLocalPlayTime("play"));
        Assert.Equal(2, GlobalSettings.GetLocalSessionCount("sessions"));
        Assert.Equal(0, GlobalSettings.GetLocalSessionCount("play-other"));
    }
}
