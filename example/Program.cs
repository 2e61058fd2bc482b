// Plays the host program: makes native objects through the native core's stand-in, wraps them in
// the library's proxies, uses them and destroys what the host owns.
using System;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.Structure;
using Autodesk.Revit.Proxy.Exceptions;

internal static unsafe class Program
{
  private static void Main()
  {
    Console.WriteLine("-- proxy lifetime");
    // The host keeps this editor, and only the weak proxy refers to it, so the host destroys and
    // frees it itself.
    SSE* hostEditor = Host.NewEditor();
    // Passing true hands this inline editor to the proxy, and nothing else here keeps a pointer to
    // it.
    var owning = new SlabShapeEditorProxy(Host.NewEditor(), true);
    var weak = new SlabShapeEditorProxy(hostEditor);
    Console.WriteLine($"owning proxy valid: {owning.IsValidObject}, weak proxy valid: {weak.IsValidObject}");
    owning.Dispose();
    // kco reads the editor's serial to drop it from the live set and to drop its vertex and crease
    // state, so it must run before delete frees the memory.
    Module1.kco(hostEditor);
    // The 40 must equal the size the editor was made with; delete throws for any block that is not
    // live at exactly that size.
    Module1.delete(hostEditor, 40ul);
    Console.WriteLine($"after Dispose and the host's destroy: owning {owning.IsValidObject}, weak {weak.IsValidObject}");
    try
    {
      // The discard turns a bare property read into a statement; the read itself must throw now
      // that the owning proxy is disposed.
      _ = owning.IsEnabled;
    }
    catch (InvalidObjectExceptionProxy e)
    {
      Console.WriteLine($"access after Dispose: {e.Message}");
    }
    weak.Dispose();

    Console.WriteLine("-- slab shape editing");
    SSE* sse = Host.NewEditor();
    // Ids are list positions counted from 0. The four vertices get 0 to 3 and the three creases 4
    // to 6, so corner is 0, edge 1, interior 2 and userDrawn 4.
    int corner = Host.AddVertex(sse, SSE.EntityType.CornerVertex, 0, 0, 0);
    int edge = Host.AddVertex(sse, SSE.EntityType.EdgeVertex, 5, 0, 0);
    int interior = Host.AddVertex(sse, SSE.EntityType.InteriorVertex, 5, 5, 0);
    Host.AddVertex(sse, SSE.EntityType.CornerVertex, 10, 0, 0);
    int userDrawn = Host.AddCrease(sse, SSE.EntityType.UserDrawnCrease, corner, interior);
    Host.AddCrease(sse, SSE.EntityType.BoundaryCrease, corner, edge);
    Host.AddCrease(sse, SSE.EntityType.OtherCrease, edge, interior);
    var editor = new SlabShapeEditorProxy(sse);
    var vertex = new SlabShapeVertexProxy(Host.NewVertex(sse, interior), true);
    var crease = new SlabShapeCreaseProxy(Host.NewCrease(sse, userDrawn), true);
    // 99 is past the seven entities, so the native lookup finds nothing and answers Invalid.
    foreach (int id in new[] { 0, 1, 2, 3, 4, 5, 6, 99 })
      Console.WriteLine($"id {id}: vertex type {editor.getVertexType(id)}, crease type {editor.getCreaseType(id)}");
    Console.Write($"IsEnabled {editor.IsEnabled}, ");
    editor.Enable();
    Console.WriteLine($"after Enable {editor.IsEnabled}");
    Console.WriteLine($"crease curve: {Ends(crease.Curve)}");
    editor.ModifySubElement(vertex, 2.5);
    // The crease runs from vertex 0 to vertex 2, and the core raises both its ends by 1. Vertex 2
    // ends at 2.5 + 1 = 3.5, so the curve goes from (0, 0, 1) to (5, 5, 3.5).
    editor.ModifySubElement(crease, 1.0);
    Console.WriteLine($"after raising the vertex by 2.5 and the crease by 1: curve {Ends(crease.Curve)}, vertex elevation {Host.Elevation(sse, vertex.VertexId)}");
    // Reset leaves editing disabled, and disabling zeroes every elevation change, so the curve is
    // back to (0, 0, 0) - (5, 5, 0).
    editor.ResetSlabShape();
    Console.WriteLine($"after ResetSlabShape: IsEnabled {editor.IsEnabled}, curve {Ends(crease.Curve)}");
    try
    {
      // The cast picks the crease overload; a bare null would match both the vertex and crease
      // overloads and would not compile.
      editor.ModifySubElement((SlabShapeCreaseProxy)null, 1.0);
    }
    catch (ArgumentNullExceptionProxy e)
    {
      Console.WriteLine($"null crease: {e.Message}");
    }
    try
    {
      editor.ModifySubElement(vertex, 1.0);
    }
    catch (InvalidOperationExceptionProxy e)
    {
      Console.WriteLine($"vertex modified while editing is disabled: {e.GetType().Name} '{e.Message}'");
    }
    crease.Dispose();
    vertex.Dispose();
    editor.Dispose();

    Console.WriteLine("-- ceilings, floors and slab edge types, owned and not");
    Ceiling* ownedCeiling = Host.NewCeiling(), hostCeiling = Host.NewCeiling();
    CeilingAndFloor* ownedFloor = Host.NewFloor(), hostFloor = Host.NewFloor();
    EdgeSlabAttr* ownedEdgeType = Host.NewSlabEdgeType(), hostEdgeType = Host.NewSlabEdgeType();
    new CeilingProxy(ownedCeiling, true).Dispose();
    new CeilingProxy(hostCeiling).Dispose();
    new CeilingAndFloorProxy(ownedFloor, true).Dispose();
    new CeilingAndFloorProxy(hostFloor).Dispose();
    new SlabEdgeTypeProxy(ownedEdgeType, true).Dispose();
    new SlabEdgeTypeProxy(hostEdgeType).Dispose();
    Console.WriteLine($"after Dispose, alive: ceiling owned {Host.IsAlive(ownedCeiling)}, not owned {Host.IsAlive(hostCeiling)}");
    Console.WriteLine($"after Dispose, alive: floor owned {Host.IsAlive(ownedFloor)}, not owned {Host.IsAlive(hostFloor)}");
    Console.WriteLine($"after Dispose, alive: slab edge type owned {Host.IsAlive(ownedEdgeType)}, not owned {Host.IsAlive(hostEdgeType)}");

    new StructuralWallUsageFilterProxy().Dispose();
    Console.WriteLine("structural wall usage filter made and disposed");

    Console.WriteLine("-- thermal properties");
    AnalyticalPropertiesCell* hostCell = Host.NewAnalyticalPropertiesCell();
    var ownedThermal = new ThermalPropertiesProxy(Host.NewAnalyticalPropertiesCell(), true);
    var hostThermal = new ThermalPropertiesProxy(hostCell);
    Console.WriteLine($"valid: owned {ownedThermal.IsValidObject}, not owned {hostThermal.IsValidObject}");
    ownedThermal.Dispose();
    Console.WriteLine($"owned after Dispose: {ownedThermal.IsValidObject}");
    // The host destroys its cell before kep frees it, because destroying reads the serial stored
    // in the block.
    Module1.kue(hostCell);
    Module1.kep(hostCell);
    Console.WriteLine($"not owned after the host destroys its cell: {hostThermal.IsValidObject}");
    hostThermal.Dispose();
  }

  /// <summary>
  /// The proxy frees its curve on Dispose, so every coordinate is read inside the using, while the
  /// pointer still refers to live memory.
  /// </summary>
  private static string Ends(CurveProxy curve)
  {
    using (curve)
    {
      Curve* line = curve.getNativeObjectAsCurve();
      return $"({line->Start.X}, {line->Start.Y}, {line->Start.Z}) - ({line->End.X}, {line->End.Y}, {line->End.Z})";
    }
  }
}
