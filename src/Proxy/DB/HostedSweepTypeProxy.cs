using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy;

#nullable disable
namespace Autodesk.Revit.Proxy.DB
{
  /// <summary>
  /// Keeps the native hosted sweep type. One it owns is destroyed and freed on Dispose; one the host owns is
  /// left to the host.
  /// </summary>
  internal class HostedSweepTypeProxy : APIObjectProxy
  {
    protected unsafe global::SweepHostAttr* m_pObject;
    protected readonly bool m_owned;

    internal unsafe HostedSweepTypeProxy(global::SweepHostAttr* @object, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
      m_pObject = @object;
      m_owned = owned;
    }

    internal unsafe HostedSweepTypeProxy(global::SweepHostAttr* @object)
      : this(@object, false)
    {
    }

    protected override unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      try
      {
        if (disposing && m_owned && m_pObject != null)
        {
          global::Module1.destroySweepHostAttr(m_pObject);
          global::Module1.kep(m_pObject);
          m_pObject = null;
        }
      }
      finally
      {
        base.Dispose(disposing);
      }
    }
  }
}
