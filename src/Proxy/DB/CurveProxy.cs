/*
 * Wraps a native curve that only this proxy frees. Access goes through a getter that throws once
 * the pointer is cleared. Dispose, reached from Dispose() or from the finalizer, frees the block
 * and clears the pointer.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy;
using Autodesk.Revit.Proxy.Exceptions;

#nullable disable
namespace Autodesk.Revit.Proxy.DB
{
  /// <summary>
  /// Owns the native curve it is given and frees it when disposed or collected.
  /// </summary>
  internal class CurveProxy : APIObjectProxy
  {
    protected unsafe global::Curve* m_pOwnedObject;

    internal unsafe CurveProxy(global::Curve* @object)
    {
      m_pOwnedObject = @object;
    }

    internal unsafe global::Curve* getNativeObjectAsCurve()
    {
      global::Curve* result = m_pOwnedObject;
      if (result == null)
        throw new InvalidObjectExceptionProxy(new FunctionIdProxy("src/Proxy/DB/CurveProxy.cs", 25, "Autodesk::Revit::Proxy::DB::CurveProxy::getNativeObjectAsCurve"), "Cannot access disposed object of type Curve.");
      // Keeps the proxy from being finalized before the pointer is read, since finalizing it would
      // free the curve.
      GC.KeepAlive(this);
      return result;
    }

    protected override unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      try
      {
        global::Module1.kep(m_pOwnedObject);
        // With the pointer cleared, later access throws, and a second Dispose passes null to kep,
        // which returns at once.
        m_pOwnedObject = null;
      }
      finally
      {
        base.Dispose(disposing);
      }
    }
  }
}
