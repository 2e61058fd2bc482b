using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy;

#nullable disable
namespace Autodesk.Revit.Proxy.DB
{
  /// <summary>
  /// Keeps the native host object. One it owns is destroyed and freed on Dispose; one the host owns is
  /// left to the host.
  /// </summary>
  internal class HostObjectProxy : APIObjectProxy
  {
    protected unsafe global::HostObj* m_pObject;
    protected readonly bool m_owned;

    internal unsafe HostObjectProxy(global::HostObj* @object, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
      m_pObject = @object;
      m_owned = owned;
    }

    internal unsafe HostObjectProxy(global::HostObj* @object)
      : this(@object, false)
    {
    }

    protected override unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      try
      {
        if (disposing && m_owned && m_pObject != null)
        {
          global::Module1.destroyHostObj(m_pObject);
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
