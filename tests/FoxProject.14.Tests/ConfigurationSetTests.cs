/*
 * Drives a configuration set through the module's adapter functions over a temporary folder, then
 * checks what lands in the XML file saved there. The first test loads the set, edits it, saves and
 * closes. It then checks that nothing still holds the runtime manager, reloads the saved file and
 * edits again, so the final file shows both sessions. The second test checks that Kofax assemblies
 * are found in a product folder above the test library.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Xunit;

public unsafe class ConfigurationSetTests
{
    [Fact]
    public void AdapterEditsReachTheLoadedSetAndAreSavedForTheNextLoad()
    {
        // Each run gets a fresh folder named by a new GUID, so no Invoices.xml from an earlier run
        // is loaded.
        string folder = Path.Combine(Path.GetTempPath(), "foxproject-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        // The adapter is 28 zeroed bytes with a wstring built at byte offset 4 and set to the
        // set's name, Invoices. The close further down is expected to empty that string again.
        FoX.ConfigurationSetAdapter* adapter = (FoX.ConfigurationSetAdapter*)Native.Zeroed(28);
        Module1.initializeEmptyString((std.wstring*)((byte*)adapter + 4));
        Module1.toNativeString("Invoices", (std.wstring*)((byte*)adapter + 4));
        std.wstring* group = Native.String("Fields");

        WeakReference manager = load(folder);
        // The overloads without an index act on index 0, as the checks at the end show. Total gets
        // Width at index 2 and at index 0 and Height at index 2, while Date gets one object at
        // index 0.
        Module1.adapterSetSettingValue(adapter, group, Native.String("Total"), Native.String("Width"), 2, Native.String("10"));
        Module1.adapterSetSettingValue(adapter, group, Native.String("Total"), Native.String("Width"), Native.String("5"));
        Module1.adapterSetSettingDefault(adapter, group, Native.String("Total"), Native.String("Height"), 2, Native.String("7"));
        Module1.adapterSetSettingDefault(adapter, group, Native.String("Date"), Native.String("Height"), Native.String("1"));
        // Renames reach every match in the group: both Total objects, at index 0 and 2, become
        // Amount, and Width becomes Size on each of them. Date is then deleted at index 0, leaving
        // only the two Amount objects.
        Module1.adapterRenameObject(adapter, group, Native.String("Total"), Native.String("Amount"));
        Module1.adapterRenameProperty(adapter, group, Native.String("Width"), Native.String("Size"));
        Module1.adapterDeleteObject(adapter, group, Native.String("Date"));
        Module1.adapterSave(adapter);
        Module1.adapterClose(adapter);
        // Closing empties the adapter's name string. Once the finalizers have run, the weak
        // reference from load must be dead, so no handle left by these calls keeps the runtime
        // manager alive.
        Assert.Equal("", Module1.toManagedString((std.wstring*)((byte*)adapter + 4)));
        GC.Collect();
        GC.WaitForPendingFinalizers();
        Assert.False(manager.IsAlive);

        // A second load reads the file saved above. The Format edit then goes through the same
        // adapter, even though the close emptied its name string.
        Module1.managedLoad(Module1.managedCreate(), Native.String(folder), Native.String("Invoices"));
        Module1.adapterSetSettingValue(adapter, group, Native.String("Amount"), Native.String("Format"), Native.String("0.00"));
        Module1.adapterSave(adapter);
        Module1.adapterClose(adapter);

        // Reads the saved file directly. The setting helper picks the one Amount object at an
        // index and returns one attribute of its named property, so Single fails on a duplicate
        // object or property as well as a missing one.
        XElement fields = XElement.Load(Path.Combine(folder, "Invoices.xml")).Elements("Group").Single(item => (string)item.Attribute("Name") == "Fields");
        Func<int, string, string, string> setting = (index, property, attribute) => (string)fields.Elements("Object")
            .Single(item => (string)item.Attribute("Name") == "Amount" && (int)item.Attribute("Index") == index)
            .Elements("Property").Single(item => (string)item.Attribute("Name") == property).Attribute(attribute);
        // Values from the first session survive the reload at both indexes, with Width now read as
        // Size. The second session's Format sits beside them at index 0.
        Assert.Equal("10", setting(2, "Size", "Value"));
        Assert.Equal("7", setting(2, "Height", "Default"));
        Assert.Equal("5", setting(0, "Size", "Value"));
        Assert.Equal("0.00", setting(0, "Format", "Value"));
        Assert.Equal(new[] { "Amount", "Amount" }, fields.Elements("Object").Select(item => (string)item.Attribute("Name")));
        Directory.Delete(folder, true);
    }

    // Loads the set as the native caller does, through a configuration set of its own that it frees after; the manager
    // is given weakly, so that a handle left behind by another call shows (no inlining: no reference stays in the test's frame).
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static WeakReference load(string folder)
    {
        FoX.ConfigurationSetManaged* configSet = Module1.managedCreate();
        Module1.managedLoad(configSet, Native.String(folder), Native.String("Invoices"));
        // The weak reference is taken before managedDelete frees the configuration set it was read
        // through.
        WeakReference manager = new WeakReference(Module1.getRuntimeManager((RuntimeManagerRoot*)configSet));
        Module1.managedDelete(configSet);
        return manager;
    }

    [Fact]
    public void KofaxAssembliesAreResolvedFromTheProductFolders()
    {
        // The module is expected to be started already, with initializedFlag at 1.
        Assert.Equal(1, Module1.initializedFlag);
        string library = Path.GetDirectoryName(typeof(Module1).Assembly.Location);
        // The folder is ExtLibs\Kofax\KSMS_Interfaces under the parent of the test library's
        // folder. The ConfigSetManager library is copied there under the name Kofax.Probe.dll.
        string folder = Path.Combine(Path.Combine(library, ".."), "ExtLibs\\Kofax\\KSMS_Interfaces");
        Directory.CreateDirectory(folder);
        File.Copy(Path.Combine(library, "Kofax.ConfigSetManager.dll"), Path.Combine(folder, "Kofax.Probe.dll"), true);
        try
        {
            // Loading Kofax.Probe yields the copied library, whose own name is still
            // Kofax.ConfigSetManager. Other.Probe, which has no file in that folder, makes the
            // resolve handler return null.
            Assert.Equal("Kofax.ConfigSetManager", Assembly.Load("Kofax.Probe, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null").GetName().Name);
            Assert.Null(Module1.currentDomain_AssemblyResolve(null, new ResolveEventArgs("Other.Probe, Version=1.0.0.0")));
        }
        finally
        {
            // Removed in finally, so a failed assertion leaves no probe file behind.
            Directory.Delete(folder, true);
        }
    }
}
