/*
 * Checks element and type proxies. Owned ceilings, floors, slab edge types and thermal properties
 * are released on Dispose, while unowned ones stay alive for the host. Subclass
 * ReleaseUnmanagedResources hooks run before the base release, with disposing true. A weak thermal
 * proxy is also followed through the host's own destroy and free.
 */
using System;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.Structure;
using Autodesk.Revit.Proxy.Exceptions;
using Xunit;

public unsafe class ElementProxyTests
{
  [Fact]
  public void OwnedElementsAndTypesAreReleasedOnDisposeAndOthersLeftToTheHost()
  {
    Ceiling* ownedCeiling = Host.NewCeiling(), hostCeiling = Host.NewCeiling();
    CeilingAndFloor* ownedFloor = Host.NewFloor(), hostFloor = Host.NewFloor();
    EdgeSlabAttr* ownedType = Host.NewSlabEdgeType(), hostType = Host.NewSlabEdgeType();
    IDisposable[] proxies =
    {
      new CeilingProxy(ownedCeiling, true), new CeilingProxy(hostCeiling),
      new CeilingAndFloorProxy(ownedFloor, true), new CeilingAndFloorProxy(hostFloor),
      new SlabEdgeTypeProxy(ownedType, true), new SlabEdgeTypeProxy(hostType),
    };
    // Each proxy is disposed twice, and the core throws on destroying or freeing what no longer
    // lives, so a repeated release would fail the test.
    foreach (IDisposable proxy in proxies)
    {
      proxy.Dispose();
      proxy.Dispose();
    }
    Assert.False(Host.IsAlive(ownedCeiling) || Host.IsAlive(ownedFloor) || Host.IsAlive(ownedType));
    Assert.True(Host.IsAlive(hostCeiling) && Host.IsAlive(hostFloor) && Host.IsAlive(hostType));
  }

  private class WatchedCeiling : CeilingProxy
  {
    private readonly Ceiling* m_ceiling;
    internal bool? AliveInReleaseHook;

    internal WatchedCeiling(Ceiling* ceiling) : base(ceiling, true) => m_ceiling = ceiling;

    /// <summary>
    /// Records whether the ceiling still lives when the hook runs; the override does not call the
    /// base hook.
    /// </summary>
    internal override void ReleaseUnmanagedResources(bool disposing) => AliveInReleaseHook = Host.IsAlive(m_ceiling);
  }

  [Fact]
  public void CeilingReleaseHookRunsBeforeTheBaseReleases()
  {
    var ceiling = new WatchedCeiling(Host.NewCeiling());
    ceiling.Dispose();
    Assert.True(ceiling.AliveInReleaseHook);
  }

  private class WatchedFilter : StructuralWallUsageFilterProxy
  {
    internal bool? ReleasedWithDisposing;

    internal override void ReleaseUnmanagedResources(bool disposing) => ReleasedWithDisposing = disposing;
  }

  [Fact]
  public void WallUsageFilterIsDisposedThroughItsBase()
  {
    var filter = new WatchedFilter();
    filter.Dispose();
    Assert.True(filter.ReleasedWithDisposing);
  }

  [Fact]
  public void OwnedThermalPropertiesReleaseTheirCellOnDispose()
  {
    AnalyticalPropertiesCell* cell = Host.NewAnalyticalPropertiesCell();
    var proxy = new ThermalPropertiesProxy(cell, true);
    Assert.True(proxy.getNativeObjectAsAnalyticalPropertiesCell() == cell);

    proxy.Dispose();

    Assert.False(Host.IsAlive(cell));
    Assert.False(proxy.IsValidObject);
    // The cast to IntPtr is needed because a pointer cannot be returned as the object that
    // Assert.Throws expects.
    var e = Assert.Throws<InvalidObjectExceptionProxy>(() => (IntPtr)proxy.getNativeObjectAsAnalyticalPropertiesCell());
    Assert.Equal("Cannot access disposed object of type AnalyticalPropertiesCell.", e.Message);
  }

  [Fact]
  public void WeakThermalPropertiesFollowTheHostsCellAndFreeOnlyTheirLink()
  {
    AnalyticalPropertiesCell* cell = Host.NewAnalyticalPropertiesCell();
    var proxy = new ThermalPropertiesProxy(cell);
    // A second weak proxy on the same cell; disposing it must leave both the cell and the first
    // proxy alone.
    var other = new ThermalPropertiesProxy(cell);
    Assert.True(other.getNativeObjectAsAnalyticalPropertiesCell() == cell);
    other.Dispose();
    Assert.False(other.IsValidObject);
    Assert.True(Host.IsAlive(cell) && proxy.IsValidObject);

    // The host destroys and then frees its cell, after which the weak proxy must report it
    // invalid.
    Module1.kue(cell);
    Module1.kep(cell);

    Assert.False(proxy.IsValidObject);
  }
}
