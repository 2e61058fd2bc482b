/*
 * Adapts a native CeilingAndFloor to HostObjectProxy by casting the pointer to HostObj* and
 * forwarding the owned flag, which the one-argument constructor omits. Disposal runs the empty
 * OnDispose before the base class, and the finally makes the base run even if OnDispose throws;
 * the Dispose(false) path goes straight to the base.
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
  internal class CeilingAndFloorProxy : HostObjectProxy
  {
    internal unsafe CeilingAndFloorProxy(global::CeilingAndFloor* @object, [MarshalAs(UnmanagedType.U1)] bool owned)
      : base((global::HostObj*)@object, owned)
    {
    }

    internal unsafe CeilingAndFloorProxy(global::CeilingAndFloor* @object)
      : base((global::HostObj*)@object)
    {
    }

    private void OnDispose()
    {
    }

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
        base.Dispose(false);
      }
    }
  }
}
