/*
 * Checks module start-up and domain unload, and the native wide strings that the module builds and
 * compares. The unload test expects the module already started and runs onDomainUnload twice, so
 * the second call meets an exit list that is already spent. The string tests build text in place
 * with Native.String and read it back through toManagedString.
 */
using System;
using Kofax.ConfigSetManager;
using Xunit;

public unsafe class ModuleTests
{
    [Fact]
    public void FirstUseStartsTheModuleAndDomainUnloadRunsTheExitListOnce()
    {
        Assert.Equal(1, Module1.initializedFlag);
        Assert.Equal(CrtImplementationDetails.Progress.Finished, Module1.processProgress);
        Assert.Equal(CrtImplementationDetails.Progress.Finished, Module1.appDomainProgress);
        // The on-exit pointers are stored encoded; once decoded, the list holds exactly one entry,
        // removeInstancesAtExit.
        void** begin = (void**)Module1.DecodePointer(Module1.__onexitbegin_m);
        void** end = (void**)Module1.DecodePointer(Module1.__onexitend_m);
        Assert.Equal(1, end - begin);
        Assert.True(*begin == (void*)(delegate*<void>)&Module1.removeInstancesAtExit);

        ConfigurationSetRuntimeManager instance = ConfigurationSetRuntimeManager.GetInstance();
        // Unload runs that entry, so GetInstance then makes a new manager, and it clears the list
        // and the lock object. A second unload finds no list and leaves the manager in place.
        Module1.onDomainUnload(null, EventArgs.Empty);
        Assert.NotSame(instance, ConfigurationSetRuntimeManager.GetInstance());
        Assert.True(Module1.__onexitbegin_m == null);
        Assert.False(Module1.hasLockObject());

        instance = ConfigurationSetRuntimeManager.GetInstance();
        Module1.onDomainUnload(null, EventArgs.Empty);
        Assert.Same(instance, ConfigurationSetRuntimeManager.GetInstance());
    }

    [Fact]
    public void ManagedStringsAreAssignedInlineOrOnTheHeap()
    {
        std.wstring* text = Native.String("short");
        // The uint at byte offset 20 reads 7 while the text fits inline.
        Assert.Equal(7u, *((uint*)text + 5));
        Assert.Equal("short", Module1.toManagedString(text));
        foreach (string value in new[] { "longer than seven", "longer still than the first long one", "tiny" })
        {
            Module1.toNativeString(value, text);
            Assert.Equal(value, Module1.toManagedString(text));
        }
        // After the 36-character value, it is at least 36, and it does not shrink back when tiny
        // is assigned.
        Assert.True(*((uint*)text + 5) >= 36);
    }

    [Fact]
    public void StringEqualsComparesSizeAndCharacters()
    {
        std.wstring* text = Native.String("configuration");
        fixed (char* same = "configuration", prefix = "config", other = "configuratioN")
        {
            Assert.True(Module1.stringEquals(text, same));
            // Sizes are compared first, so the prefix config fails. configuratioN has the same
            // length but differs in the case of its last character. After setStringSize cuts the
            // text to 6 characters, it equals config.
            Assert.False(Module1.stringEquals(text, prefix));
            Assert.False(Module1.stringEquals(text, other));
            Module1.setStringSize(text, 6);
            Assert.Equal("config", Module1.toManagedString(text));
            Assert.True(Module1.stringEquals(text, prefix));
        }
    }
}
