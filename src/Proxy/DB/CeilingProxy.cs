/*
 * Adapts a native Ceiling to CeilingAndFloorProxy and adds a ReleaseUnmanagedResources hook, empty
 * here, that subclasses may override. Dispose(true) calls the hook with true and Dispose(false)
 * calls it with false, each followed in a finally by the base Dispose, so base cleanup runs even
 * if the hook throws.
 */
using System.Runtime.InteropServices;
using System.Security;
using System.Runtime.CompilerServices;
using Autodesk.Revit;
using Autodesk.Revit.Proxy;
using Autodesk.Revit.Proxy.Exceptions;

#nullable disable
namespace Autodesk.Revit.Proxy.DB
{
  internal class CeilingProxy : CeilingAndFloorProxy
  {
    internal unsafe CeilingProxy(global::Ceiling* @object, [MarshalAs(UnmanagedType.U1)] bool owned)
      : base((global::CeilingAndFloor*)@object, owned)
    {
    }

    internal unsafe CeilingProxy(global::Ceiling* @object)
      : base((global::CeilingAndFloor*)@object)
    {
    }

    private void OnDispose()
    {
      ReleaseUnmanagedResources(true);
    }

    private void OnFinalize()
    {
      ReleaseUnmanagedResources(false);
    }

    internal virtual void ReleaseUnmanagedResources(
      [MarshalAs(UnmanagedType.U1)] bool disposing)
    {
    }

    /// <summary>
    /// Both private OnDispose methods run on disposal: this class's first, then
    /// CeilingAndFloorProxy's inside base.Dispose(true).
    /// </summary>
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        try
        {
          OnDispose();
        }
        finally
        {
          base.Dispose(true);
        }
      }
      else
      {
        try
        {
          OnFinalize();
        }
        finally
        {
          base.Dispose(false);
        }
      }
    }
  }
}
