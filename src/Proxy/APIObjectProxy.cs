using System;
using System.Runtime.InteropServices;

#nullable disable
namespace Autodesk.Revit.Proxy
{
  /// <summary>
  /// Disposable root of the proxies. The finalizer takes the Dispose(false) path.
  /// </summary>
  internal class APIObjectProxy : IDisposable
  {
    ~APIObjectProxy()
    {
      Dispose(false);
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
      GC.KeepAlive(this);
    }
  }
}
