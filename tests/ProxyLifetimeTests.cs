/*
 * Checks the lifetime of slab shape and thermal properties proxies. Owned ones destroy their
 * object on Dispose, a second Dispose releases nothing, and weak ones follow the host's destroy
 * even when the freed memory is reused. Abandoned owned proxies are collected in two settings.
 * With a running application, their objects wait in its hospice until it is emptied. Without one,
 * the host setting decides whether collection destroys them.
 */
using System;
using System.Runtime.CompilerServices;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.Exceptions;
using Xunit;

// The native core's host settings are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public unsafe class ProxyLifetimeTests
{
  [Fact]
  public void OwnedProxyDestroysItsObjectOnDispose()
  {
    SlabShapeCrease* crease = Host.NewCrease(Host.NewEditor(), 0);
    var proxy = new SlabShapeCreaseProxy(crease, true);
    Assert.True(proxy.IsValidObject);

    proxy.Dispose();

    Assert.False(Host.IsAlive(crease));
    Assert.False(proxy.IsValidObject);
    var e = Assert.Throws<InvalidObjectExceptionProxy>(() => proxy.CreaseId);
    Assert.Equal("Cannot access disposed object of type SlabShapeCrease.", e.Message);
  }

  [Fact]
  public void SecondDisposeDestroysNothing()
  {
    SSE* sse = Host.NewEditor();
    IDisposable[] proxies =
    {
      new SlabShapeCreaseProxy(Host.NewCrease(sse, 0), true),
      new SlabShapeVertexProxy(Host.NewVertex(sse, 0), true),
      new SlabShapeEditorProxy(sse, true),
      new ThermalPropertiesProxy(Host.NewAnalyticalPropertiesCell(), true),
    };
    foreach (IDisposable proxy in proxies)
    {
      proxy.Dispose();
      proxy.Dispose();
    }
  }

  [Fact]
  public void WeakProxyFollowsTheHostsObject()
  {
    // The editor has no entities; 3 is only the id stored in the vertex.
    SlabShapeVertex* vertex = Host.NewVertex(Host.NewEditor(), 3);
    var proxy = new SlabShapeVertexProxy(vertex);
    Assert.Equal(3, proxy.VertexId);
    var other = new SlabShapeVertexProxy(vertex);
    other.Dispose();
    Assert.True(Host.IsAlive(vertex));

    Module1.kgy(vertex);
    // 32 matches the size the vertex was made with, and the destroy comes first because it reads
    // the serial.
    Module1.delete(vertex, 32ul);

    Assert.False(proxy.IsValidObject);
    var e = Assert.Throws<InvalidObjectExceptionProxy>(() => proxy.VertexId);
    Assert.Equal("Cannot access disposed object of type SlabShapeVertex.", e.Message);
  }

  [Fact]
  public void WeakLinkStaysInvalidWhenTheMemoryIsReused()
  {
    SSE* sse = Host.NewEditor();
    SlabShapeCrease* crease = Host.NewCrease(sse, 0);
    var proxy = new SlabShapeCreaseProxy(crease);
    Module1.kgw(crease);
    Module1.delete(crease, 32ul);

    // New creases of the same size may land at the freed address. The link stays invalid because
    // it holds the dead crease's serial, and serials are never reused.
    for (int i = 0; i < 100; i++)
      Host.NewCrease(sse, 1);

    Assert.False(proxy.IsValidObject);
  }

  [Fact]
  public void CollectedOwnedProxiesGoToTheHospice()
  {
    Host.ApplicationRunning = true;
    try
    {
      IntPtr[] objects = AbandonOwnedProxies();
      Collect();
      Assert.All(objects, obj => Assert.True(Host.IsAlive((void*)obj)));

      Host.EmptyHospice();

      Assert.All(objects, obj => Assert.False(Host.IsAlive((void*)obj)));
    }
    finally
    {
      // Reset, since the application is process-wide state that other tests read.
      Host.ApplicationRunning = false;
    }
  }

  [Theory]
  [InlineData(true)]
  [InlineData(false)]
  public void WithoutAHospiceCollectedOwnedProxiesDestroyOnlyWhenTheHostAllows(bool allowed)
  {
    Host.FinalizerMayDestroy = allowed;
    try
    {
      IntPtr[] objects = AbandonOwnedProxies();
      Collect();
      Assert.All(objects, obj => Assert.Equal(!allowed, Host.IsAlive((void*)obj)));
    }
    finally
    {
      Host.FinalizerMayDestroy = false;
    }
  }

  private static void Collect()
  {
    GC.Collect();
    // Finalizers run on their own thread; waiting lets every collected proxy finish before the
    // asserts.
    GC.WaitForPendingFinalizers();
  }

  /// <summary>
  /// Kept out of line so the proxies are unreachable once it returns and a collection can find
  /// them.
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  private static IntPtr[] AbandonOwnedProxies()
  {
    SSE* sse = Host.NewEditor();
    SlabShapeCrease* crease = Host.NewCrease(sse, 0);
    SlabShapeVertex* vertex = Host.NewVertex(sse, 0);
    AnalyticalPropertiesCell* cell = Host.NewAnalyticalPropertiesCell();
    _ = new SlabShapeCreaseProxy(crease, true);
    _ = new SlabShapeVertexProxy(vertex, true);
    _ = new SlabShapeEditorProxy(sse, true);
    _ = new ThermalPropertiesProxy(cell, true);
    // Only the raw addresses are kept, as IntPtr, so nothing holds the proxies.
    return new[] { (IntPtr)crease, (IntPtr)vertex, (IntPtr)sse, (IntPtr)cell };
  }
}
