/*
 * Adds a ReleaseUnmanagedResources hook, empty here, on top of ElementSlowFilterProxy:
 * Dispose(true) calls it with true and Dispose(false) calls it with false. Each hook call is
 * followed in a finally by the base Dispose with the same flag, so base cleanup runs even if an
 * override throws.
 */
using System.Runtime.InteropServices;
using System.Security;
using System.Runtime.CompilerServices;
using Autodesk.Revit;
using Autodesk.Revit.Proxy;
using Autodesk.Revit.Proxy.Exceptions;

#nullable disable
namespace Autodesk.Revit.Proxy.DB.Structure
{
  internal class StructuralWallUsageFilterProxy : ElementSlowFilterProxy
  {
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
