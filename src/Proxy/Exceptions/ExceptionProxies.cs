/*
 * Exceptions the proxies throw. Each derives from the matching system exception, so callers may
 * catch either one, and each keeps a FunctionIdProxy naming the native function behind it.
 */
using System;
using Autodesk.Revit.Proxy;

#nullable disable
namespace Autodesk.Revit.Proxy.Exceptions
{
  /// <summary>
  /// Raised when a proxy's native object is disposed or no longer exists.
  /// </summary>
  internal class InvalidObjectExceptionProxy : InvalidOperationException
  {
    /// <summary>
    /// This type and the next both derive from InvalidOperationException, so a catch of that base
    /// takes either; catch the specific type first.
    /// </summary>
    internal InvalidObjectExceptionProxy(FunctionIdProxy functionId, string message)
      : base(message)
    {
      FunctionId = functionId;
    }

    internal FunctionIdProxy FunctionId { get; }
  }

  internal class InvalidOperationExceptionProxy : InvalidOperationException
  {
    internal InvalidOperationExceptionProxy(FunctionIdProxy functionId, string message)
      : base(message)
    {
      FunctionId = functionId;
    }

    internal FunctionIdProxy FunctionId { get; }
  }

  internal class ArgumentNullExceptionProxy : ArgumentNullException
  {
    /// <summary>
    /// The null goes in as the parameter name, so ParamName is null and only the message is set.
    /// </summary>
    internal ArgumentNullExceptionProxy(FunctionIdProxy functionId, string message)
      : base(null, message)
    {
      FunctionId = functionId;
    }

    internal FunctionIdProxy FunctionId { get; }
  }

  internal class ArgumentExceptionProxy : ArgumentException
  {
    internal ArgumentExceptionProxy(FunctionIdProxy functionId, string message, string paramName)
      : base(message, paramName)
    {
      FunctionId = functionId;
    }

    internal FunctionIdProxy FunctionId { get; }
  }
}
