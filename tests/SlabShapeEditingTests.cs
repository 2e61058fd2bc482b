/*
 * Exercises a slab shape editor proxy against a native editor that Host builds in memory. The
 * constructor seeds three vertices at elevation 1 and three creases joining them, then wraps the
 * native editor in the proxy. xUnit builds a new instance for each test, so every test starts from
 * this unedited shape. Tests drive the proxy, then read results straight back through
 * Host.Elevation or the native curve.
 */
using System;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.Exceptions;
using Xunit;

public unsafe class SlabShapeEditingTests
{
  private readonly SSE* m_sse = Host.NewEditor();
  /// <summary>
  /// Ids returned by Host for the seeded entities; the creases join corner–interior, corner–edge
  /// and edge–interior, in that order.
  /// </summary>
  private readonly int m_corner, m_edge, m_interior, m_userDrawn, m_boundary, m_other;
  private readonly SlabShapeEditorProxy m_editor;

  public SlabShapeEditingTests()
  {
    m_corner = Host.AddVertex(m_sse, SSE.EntityType.CornerVertex, 0, 0, 1);
    m_edge = Host.AddVertex(m_sse, SSE.EntityType.EdgeVertex, 4, 0, 1);
    m_interior = Host.AddVertex(m_sse, SSE.EntityType.InteriorVertex, 2, 2, 1);
    m_userDrawn = Host.AddCrease(m_sse, SSE.EntityType.UserDrawnCrease, m_corner, m_interior);
    m_boundary = Host.AddCrease(m_sse, SSE.EntityType.BoundaryCrease, m_corner, m_edge);
    m_other = Host.AddCrease(m_sse, SSE.EntityType.OtherCrease, m_edge, m_interior);
    m_editor = new SlabShapeEditorProxy(m_sse);
  }

  /// <summary>
  /// A handle can be built for any id, even one never added such as 99, which the error tests rely
  /// on.
  /// </summary>
  private SlabShapeVertexProxy Vertex(int id) => new SlabShapeVertexProxy(Host.NewVertex(m_sse, id), true);

  private SlabShapeCreaseProxy Crease(int id) => new SlabShapeCreaseProxy(Host.NewCrease(m_sse, id), true);

  [Fact]
  public void ClassifiesEntitiesById()
  {
    Assert.Equal(SlabShapeVertexTypeProxy.Corner, m_editor.getVertexType(m_corner));
    Assert.Equal(SlabShapeVertexTypeProxy.Edge, m_editor.getVertexType(m_edge));
    Assert.Equal(SlabShapeVertexTypeProxy.Interior, m_editor.getVertexType(m_interior));
    Assert.Equal(SlabShapeCreaseTypeProxy.UserDrawn, m_editor.getCreaseType(m_userDrawn));
    Assert.Equal(SlabShapeCreaseTypeProxy.Boundary, m_editor.getCreaseType(m_boundary));
  }

  [Fact]
  public void OtherKindsClassifyAsUnknownOrInvalid()
  {
    Assert.Equal(SlabShapeCreaseTypeProxy.Unknown, m_editor.getCreaseType(m_other));
    // Crossing kinds (a vertex id asked as a crease, or the reverse) and ids never added give
    // Invalid rather than throwing; the third crease kind reads as Unknown.
    Assert.Equal(SlabShapeCreaseTypeProxy.Invalid, m_editor.getCreaseType(m_corner));
    Assert.Equal(SlabShapeCreaseTypeProxy.Invalid, m_editor.getCreaseType(99));
    Assert.Equal(SlabShapeVertexTypeProxy.Invalid, m_editor.getVertexType(m_userDrawn));
    Assert.Equal(SlabShapeVertexTypeProxy.Invalid, m_editor.getVertexType(99));
  }

  [Fact]
  public void EnableTurnsEditingOn()
  {
    Assert.False(m_editor.IsEnabled);
    m_editor.Enable();
    Assert.True(m_editor.IsEnabled);
  }

  [Fact]
  public void SecondEnableChangesNothing()
  {
    m_editor.Enable();
    // Edge goes from 1 to 3, and the second Enable must leave that offset in place.
    m_editor.ModifySubElement(Vertex(m_edge), 2);
    m_editor.Enable();
    Assert.True(m_editor.IsEnabled);
    Assert.Equal(3, Host.Elevation(m_sse, m_edge));
  }

  [Fact]
  public void ModifySubElementRaisesAVertexAndTheEndsOfACrease()
  {
    m_editor.Enable();
    m_editor.ModifySubElement(Vertex(m_edge), 2);
    // Offsets add to the current elevation: edge 1 + 2 = 3, and a crease offset moves both its
    // ends, corner and interior, from 1 to 1.5.
    m_editor.ModifySubElement(Crease(m_userDrawn), 0.5);
    Assert.Equal(1.5, Host.Elevation(m_sse, m_corner));
    Assert.Equal(3, Host.Elevation(m_sse, m_edge));
    Assert.Equal(1.5, Host.Elevation(m_sse, m_interior));
  }

  [Fact]
  public void ModifySubElementChecksInOrder()
  {
    SlabShapeVertexProxy unknownVertex = Vertex(99);
    SlabShapeCreaseProxy unknownCrease = Crease(99);
    // Null is rejected first, and an unknown id while disabled gives InvalidOperation, not
    // Argument, so the disabled check runs before the id lookup.
    Assert.Throws<ArgumentNullExceptionProxy>(() => m_editor.ModifySubElement((SlabShapeVertexProxy)null, 1));
    Assert.Throws<ArgumentNullExceptionProxy>(() => m_editor.ModifySubElement((SlabShapeCreaseProxy)null, 1));
    Assert.Throws<InvalidOperationExceptionProxy>(() => m_editor.ModifySubElement(unknownVertex, 1));
    Assert.Throws<InvalidOperationExceptionProxy>(() => m_editor.ModifySubElement(unknownCrease, 1));

    m_editor.Enable();
    // Once editing is on, unknown ids and ids of the wrong kind are argument errors.
    Assert.Throws<ArgumentExceptionProxy>(() => m_editor.ModifySubElement(unknownVertex, 1));
    Assert.Throws<ArgumentExceptionProxy>(() => m_editor.ModifySubElement(Vertex(m_userDrawn), 1));
    Assert.Throws<ArgumentExceptionProxy>(() => m_editor.ModifySubElement(Crease(m_corner), 1));
    // A valid target with a non-finite offset fails too; none of these failures moves any
    // elevation, so edge stays at 1.
    Assert.Throws<InvalidOperationExceptionProxy>(() => m_editor.ModifySubElement(Vertex(m_corner), double.NaN));
    Assert.Throws<InvalidOperationExceptionProxy>(() => m_editor.ModifySubElement(Crease(m_other), double.PositiveInfinity));
    Assert.Equal(1, Host.Elevation(m_sse, m_edge));
  }

  [Fact]
  public void ResetSlabShapeDropsEveryChangeAndDisablesEditing()
  {
    m_editor.Enable();
    m_editor.ModifySubElement(Vertex(m_edge), 2);
    // Reset brings edge back from 3 to its seeded 1 and turns editing off.
    m_editor.ResetSlabShape();
    Assert.False(m_editor.IsEnabled);
    Assert.Equal(1, Host.Elevation(m_sse, m_edge));
  }

  [Fact]
  public void CreaseCurveRunsBetweenItsEndsAsTheyStandNow()
  {
    // The crease is wrapped before the interior moves, yet its curve uses the current ends:
    // interior rises 1 + 3 = 4 while the corner stays at (0, 0, 1).
    SlabShapeCreaseProxy crease = Crease(m_userDrawn);
    m_editor.Enable();
    m_editor.ModifySubElement(Vertex(m_interior), 3);
    using CurveProxy curve = crease.Curve;
    Curve* line = curve.getNativeObjectAsCurve();
    Assert.Equal((0.0, 0.0, 1.0), (line->Start.X, line->Start.Y, line->Start.Z));
    Assert.Equal((2.0, 2.0, 4.0), (line->End.X, line->End.Y, line->End.Z));
  }
}
