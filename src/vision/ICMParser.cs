/*
 * Turns EC instances that carry a "Geometry" property into DgnPlatformNET elements in a DGN model,
 * or removes the element behind a deleted instance. ElementHandler gets the model from its sync
 * connection and passes each instance and its operation to ElementCreator. Inserts go through the
 * model's unit conversion setup and then into a type dispatcher, which hands each geometry kind to
 * a typed overload that converts its points and builds the matching element. The dispatcher then
 * applies level, weight, color and style read from the geometry's extended data. Curve chains call
 * the dispatcher again for each member and take their symbology from the first member instead.
 */
namespace vision
{
    using Bentley.DgnPlatformNET;
    using Bentley.DgnPlatformNET.DgnEC;
    using Bentley.ECObjects.Instance;
    using Bentley.EC.Persistence.Operations;
    using Bentley.ECSystem.Operations;
    using Bentley.Collections;
    using Bentley.Geometry.Common;
    using Bentley.DgnPlatformNET.Elements;
    using Bentley.GeometryNET;
    using Bentley.GeometryNET.Common;
    using Bentley.DgnPlatformNET.FileIO;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Bentley.DgnECPlugin;
    using Sessions;

    /// <summary>
    /// Stateless set of static converters; the only shared state is the model conversion values on
    /// geometry.Item, which must be set before any of the point conversion helpers run.
    /// </summary>
    public class ElementCreator
    {
        /// <summary>
        /// Set the symbology of the element based on Extended Data in the geometry.  
        /// If no properties are found a default color and weight are applied.
        /// </summary>
        private static void SetSymbology(IGeometry geometry, Element element)
        {
            // A null element means the geometry could not be converted, so there is nothing to
            // style and the call does nothing.
            if (null != element)
            {
                // The four values are read separately from the geometry's extended data, each with
                // 0 as fallback; style is read as signed and the other three as unsigned, and
                // levelId is cast to the platform's LevelId type.
                PropertyContextHelper.SetSymbology(element, (LevelId)symb.ExtendedData.getUint32(geometry, "levelId", 0), symb.ExtendedData.getUint32(geometry, "weight", 0), symb.ExtendedData.getUint32(geometry, "color", 0), (int)symb.ExtendedData.getInt32(geometry, "style", 0));
            }
        }

        /// <summary>
        /// Get or Create an element for an ECInstance.
        /// </summary>
        /// <param name="instance"> The instance that the DgnModel should create elements for. </param>
        /// <param name="instanceOperation"> The operations that was performed on the instance. </param>
        /// <param name="dgnModel"> The model that the instance should be created within. </param>
        /// <returns> The element that was created, or null. </returns>
        public static Element GetDgnPlatformNETElementForInstance(IECInstance instance, ECOperation instanceOperation, DgnModel dgnModel)
        {
            // Stays null for every path except an insert, so callers get an element only when one
            // was created.
            Element ret = null;
            // Checks the class schema, not the value, so an instance whose class lacks the
            // property never reaches the operation checks, even for a delete.
            if (null == instance.ClassDefinition["Geometry"])
            {
                return ret; // Ignore instances without geometry.
            }

            // With no operation supplied the instance is not acted on and null is returned.
            if (null != instanceOperation)
            {
                if (instanceOperation is InsertOperation)
                {
                    // Create an element for geometry and return it.
                    return CreateDgnPlatformNETElementForGeometry(instance, dgnModel);
                }
                // Updates create nothing and leave any existing element untouched.
                if (instanceOperation is UpdateOperation)
                {
                    return ret;
                }

                if (instanceOperation is DeleteOperation)
                {
                    // The instance was deleted so attempt to delete the corresponding element from the model.
                    DgnECInstance dgnECInstance = instance as DgnECInstance;
                    // Only instances backed by an element in the model can be mapped back to that
                    // element for deletion.
                    if (null != dgnECInstance)
                    {
                        Element element = dgnECInstance.GetElement();

                        // Only top-level elements are deleted; an element with a parent is a
                        // component of a complex element and is left to its owner.
                        if (null == element.ParentElement)
                        {
                            element.DeleteFromModel();
                        }
                    }

                    // Checked independently of the cast above, so either instance kind leads to
                    // the same top-level-only deletion.
                    DgnECDInstance dgnECDInstance = instance as DgnECDInstance;
                    if (null != dgnECDInstance)
                    {
                        Element element = dgnECDInstance.Element;

                        if (null == element.ParentElement)
                        {
                            element.DeleteFromModel();
                        }
                    }
                }
            }
            // Deletes and unrecognised operations both end here with null, since no new element
            // exists.
            return ret;
        }

        /// <summary>
        /// Insert path: reads the instance's geometry value and, once the model's unit conversion
        /// values are in place, passes it to the type dispatcher; returns null when the class, the
        /// value or its geometry is missing.
        /// </summary>
        private static Element CreateDgnPlatformNETElementForGeometry(IECInstance instance, DgnModel dgnModel)
        {
            Element ret = null;
            if (null == instance.ClassDefinition["Geometry"])
            {
                return ret; // Ignore instances without geometry.
            }

            // The property value is cast directly to IECGeometryValue; its GeometryValue may still
            // be null, which is checked next.
            IECGeometryValue geometryValue = (IECGeometryValue)instance["Geometry"];
            if (null != geometryValue)
            {
                IGeometry geometry = geometryValue.GeometryValue;
                if (null != geometry)
                {
                    // Sets the model's unit conversion values before any point conversion, because
                    // the conversion helpers called below depend on them. They are geometry.Item
                    // members.
                    global::geometry.Item.SetCurrentModelConversionVisionValues(dgnModel.GetModelInfo());
                    ret = GetElementForGeometry(geometry, dgnModel);

                }
            }
            return ret;
        }

        /// <summary>
        /// Builds a B-spline element from the curve's order, closure, control points and knots.
        /// </summary>
        private static BSplineCurveElement GetElementForGeometry(BsplineCurve spline, DgnModel dgnModel)
        {
            if (null == spline)
            {
                return null;
            }

            int order = spline.GetOrder();
            bool close = spline.GetClosed();

            List<DPoint3d> roadNet_points = new List<DPoint3d>();
            // Control points are copied into a local because the conversion helper takes its
            // argument by ref.
            foreach (Bentley.Geometry.DPoint3d currdpoint3d in spline.ControlPoints())
            {
                Bentley.Geometry.DPoint3d controlPoint = currdpoint3d;
                DPoint3d point = global::geometry.Item.CreateRoadNetPoint(ref controlPoint);
                roadNet_points.Add(point);

            }

            List<double> knots = new List<double>();
            foreach (double knt in spline.Knots())
            {
                // Knot values are passed through the same MetricToUor conversion as lengths, so
                // they are scaled in step with the converted control points.
                knots.Add(global::geometry.Item.MetricToUor(knt));
            }

            // Passing null weights gives a non-rational curve, so every pole has equal weight.
            double[] RoadNET_weights = null;
            MSBsplineCurve roadNET_MsBsplineCurve = MSBsplineCurve.CreateFromPoles(roadNet_points, RoadNET_weights, knots, order, close);

            return BSplineCurveElement.CreateBSplineCurveElement(dgnModel, null, roadNET_MsBsplineCurve);
        }

        /// <summary>
        /// Approximates a transition spiral with a line string of sampled points rather than an
        /// exact spiral element.
        /// </summary>
        private static LineStringElement GetElementForGeometry(TransitionSpiral spiral, DgnModel dgnModel)
        {
            if (null == spiral)
            {
                return null;
            }

            double u_start_frac = spiral.GetActiveStartFraction();

            PlacementZX p = spiral.GetPlacement() as PlacementZX;
            if (null != p)
            {
                Bentley.Geometry.DPoint3d point3d = new Bentley.Geometry.DPoint3d(0, 0, 0);
                Bentley.Geometry.DVector3d vectorZ = new Bentley.Geometry.DVector3d(0, 0, 0);
                Bentley.Geometry.DVector3d vectorX = new Bentley.Geometry.DVector3d(0, 0, 0);
                p.GetOriginZX(out point3d, out vectorZ, out vectorX);
                vectorZ.NormalizeInPlace();
            }

            // Sampling goes through the bounded parametric curve proxy; if the spiral cannot be
            // wrapped this way, no element is made.
            IBoundedParametricCurve curveProxyParams = GeometryProxy.BoundedParametricCurveProxy(spiral);
            if (null == curveProxyParams)
            {
                return null;
            }

            Bentley.Geometry.DVector3d startpointTangent = new Bentley.Geometry.DVector3d();
            curveProxyParams.PointAtFraction(u_start_frac, out startpointTangent);
            double theta = startpointTangent.AngleXY;

            List<DPoint3d> netPoints = new List<DPoint3d>();

            // Samples the whole spiral at fractions 0, 0.05, 0.10 and so on up to 1.0, giving at
            // most 21 vertices. The loop runs on the fraction itself, so the spiral is
            // approximated by a line string rather than stored exactly. The bound allows for the
            // rounding of the summed steps.
            for (double phi = 0; phi <= 1.0 + 1e-12; phi = phi + 0.05)
            {
                // Fractions are over the whole spiral, 0 to 1, so the samples cover the full
                // curve.
                Bentley.Geometry.DPoint3d spiralPoint = curveProxyParams.PointAtFraction(phi, out startpointTangent);

                DPoint3d point = global::geometry.Item.CreateNetPoint(ref spiralPoint);

                netPoints.Add(point);
            }
            return LineStringElement.CreateLineStringElement(dgnModel, null, netPoints.ToArray());
        }

        /// <summary>
        /// Rebuilds an indexed mesh as a polyface, reading the mesh's signed, one-based coordinate
        /// index list, where 0 ends a face.
        /// </summary>
        private static MeshHeaderElement GetElementForGeometry(IndexedMesh surface, DgnModel dgnModel)
        {
            if (null == surface)
            {
                return null;
            }

            // The construction object collects points and face indices; the mesh is taken from it
            // only after the whole index list has been read.
            PolyfaceConstruction creator = new PolyfaceConstruction(FacetOptions.New());

            int currCoordIndex = 0;
            for (int i = 0; i < surface.GetCoordIndexCount(); ++i)
            {
                // Index entries that cannot be read are skipped, so the face they belong to just
                // loses that vertex.
                if (!surface.TryGetCoordIndex(i, out currCoordIndex))
                {
                    continue;
                }

                bool visible = true;
                // A negative index marks a hidden edge: the sign is dropped and the vertex is
                // added with visible set to false.
                if (currCoordIndex < 0)
                {
                    currCoordIndex = Math.Abs(currCoordIndex);
                    visible = false;
                }

                // Zero is the face separator, e.g. the list 1, 2, -3, 0 gives one triangle on
                // coordinates 0, 1 and 2, with the vertex from coordinate 2 added as not visible.
                if (currCoordIndex == 0)
                {
                    creator.AddPointIndexTerminator();
                }
                else
                {
                    // Converts the one-based index to the zero-based position that TryGetCoord
                    // expects.
                    currCoordIndex = currCoordIndex - 1;

                    Bentley.Geometry.DPoint3d currCoord = new Bentley.Geometry.DPoint3d();
                    if (surface.TryGetCoord(currCoordIndex, out currCoord))
                    {
                        DPoint3d netPoint = global::geometry.Item.CreateNetPoint(ref currCoord);

                        // FindOrAddPoint reuses the slot of an identical point already added, so
                        // coordinates shared between faces are stored once.
                        creator.AddPointIndex(creator.FindOrAddPoint(ref netPoint), visible);
                    }
                }
            }

            PolyfaceHeader mesh = creator.GetClientMesh();
            if (null != mesh)
            {
                // A mesh with no facets, e.g. an index list holding only terminators, gives null
                // instead of an empty element.
                if (mesh.FacetCount > 0)
                {
                    return MeshHeaderElement.CreateMeshElement(dgnModel, null, mesh);
                }
            }

            return null;
        }

        /// <summary>
        /// Builds an open chain element whose components are the chain's curves, each converted by
        /// the dispatcher, which also lets chains nest.
        /// </summary>
        private static ChainHeaderElement GetElementForGeometry(CurveChain curveChain, DgnModel dgnModel)
        {
            if (null == curveChain)
            {
                return null;
            }
            // Hold the first component's symbology until the loop ends, because the header can
            // only be styled once components have been collected.
            LevelId levelId = default(LevelId);
            UInt32 weight = 0;
            UInt32 color = 0;
            Int32 style = 0;

            // The false argument makes an open chain; the polygon overload passes true to get a
            // closed shape.
            ChainHeaderElement ret = ChainHeaderElement.CreateChainHeaderElement(dgnModel, null, false);

            bool symbologySet = false;

            bool anElementAddedToTheChain = false;
            foreach (IPrimitiveCurve curve in curveChain.Curves())
            {
                // The cast to IGeometry selects the dispatcher overload, so each curve is routed
                // by its runtime type and styled from its own extended data.
                Element element = GetElementForGeometry((IGeometry)curve, dgnModel);
                if (null != element)
                {
                    anElementAddedToTheChain = true;
                    ret.AddComponentElement(element);

                    // Only the first component that is not itself a chain provides the header's
                    // symbology, since nested chains carry no symbology of their own from the
                    // dispatcher.
                    if (!(curve is Bentley.Geometry.Common.CurveChain) && !symbologySet)
                    {
                        PropertyAnalyzer propertyAnalyzer = new PropertyAnalyzer();
                        PropertyContext.QueryElementProperties(element, propertyAnalyzer);
                        levelId = propertyAnalyzer.LevelId;
                        weight = propertyAnalyzer.Weight;
                        color = propertyAnalyzer.Color;
                        style = propertyAnalyzer.LineStyle;
                        symbologySet = true;
                    }

                    // Clean up the element as required
                    element.DeleteFromModel();
                }
            }

            // If no curve converted, the empty header is deleted and null returned so no empty
            // chain stays in the model.
            if (anElementAddedToTheChain)
            {
                if (symbologySet)
                {
                    PropertyContextHelper.SetSymbology(ret, levelId, weight, color, style);
                }
                // AddComponentComplete runs after symbology is set, once every component has been
                // added.
                ret.AddComponentComplete();
            }
            else
            {
                ret.DeleteFromModel();
                return null;
            }

            return ret;
        }

        /// <summary>
        /// Builds an arc element from the arc's placement, radius, start angle and sweep, as an
        /// ellipse with equal axes.
        /// </summary>
        private static ArcElement GetElementForGeometry(CircularArc circularArc, DgnModel dgnModel)
        {
            if (null == circularArc)
            {
                return null;
            }

            double radius = 0.0;
            IPlacement placement = null;

            circularArc.GetCircularArc(out placement, out radius, out Bentley.Geometry.Angle start, out Bentley.Geometry.Angle sweep);

            Bentley.Geometry.DVector3d vectorZeroScaled = new Bentley.Geometry.DVector3d(0, 0, 0);
            Bentley.Geometry.DVector3d vectorOneScaled = new Bentley.Geometry.DVector3d(0, 0, 0);
            Bentley.Geometry.DPoint3d vectorPoint = new Bentley.Geometry.DPoint3d(0, 0, 0);


            // Radii within 1e-12 of zero, of either sign, give no element, since the axes would
            // collapse to a point.
            if (-1e-12 < radius && radius < 1e-12)
            {
                return null;
            }

            if (null != placement)
            {
                // The placement supplies the centre and both axes already scaled by the radius;
                // the second output becomes the primary axis and the third the secondary.
                placement.GetScaledXYVectors(radius, radius, out vectorPoint, out vectorOneScaled, out vectorZeroScaled);
            }
            else
            {
                // Without a placement the arc lies in the XY plane at the origin, e.g. radius 5
                // gives axes (5,0,0) and (0,5,0).
                vectorOneScaled = new Bentley.Geometry.DVector3d(radius, 0, 0);
                vectorZeroScaled = new Bentley.Geometry.DVector3d(0, radius, 0);
            }

            // Angles move between the two geometry libraries through radians, so no unit change
            // happens here.
            Bentley.GeometryNET.Angle startAngle = Bentley.GeometryNET.Angle.FromRadians(start.Radians);
            Bentley.GeometryNET.Angle sweepAngle = Bentley.GeometryNET.Angle.FromRadians(sweep.Radians);

            DPoint3d center = global::geometry.Item.CreateRoadNetPoint(ref vectorPoint);
            DVector3d primaryAxis = global::geometry.Item.CreateRoadNetVector(ref vectorOneScaled);
            DVector3d secondaryAxis = global::geometry.Item.CreateRoadNetVector(ref vectorZeroScaled);

            DEllipse3d ellipse3d = new DEllipse3d(center, primaryAxis, secondaryAxis, startAngle, sweepAngle);

            return ArcElement.CreateArcElement(dgnModel, null, ellipse3d);
        }

        /// <summary>
        /// Turns a polygon into a closed complex shape holding one line string through its points,
        /// including the closing point.
        /// </summary>
        private static ComplexShapeElement GetElementForGeometry(Polygon polygon, DgnModel dgnModel)
        {
            if (null == polygon)
            {
                return null;
            }
            // A polygon with no points gives null before any element is created.
            if (polygon.PointCountWithClosure() <= 0)
            {
                return null;
            }

            List<DPoint3d> roadNetPoints = new List<DPoint3d>();
            foreach (Bentley.Geometry.DPoint3d currPoint3d in polygon.PointsWithClosure())
            {
                Bentley.Geometry.DPoint3d polygonPoint = currPoint3d;
                DPoint3d point = global::geometry.Item.CreateNetPoint(ref polygonPoint);
                roadNetPoints.Add(point);
            }

            LineStringElement lineString = LineStringElement.CreateLineStringElement(dgnModel, null, roadNetPoints.ToArray());

            // Passing true makes the chain header a closed shape, which is why the cast to
            // ComplexShapeElement holds.
            ComplexShapeElement ret = (ComplexShapeElement)ChainHeaderElement.CreateChainHeaderElement(dgnModel, null, true);
            ret.AddComponentElement(lineString);
            ret.AddComponentComplete();
            // The standalone line string is deleted once added, leaving the shape as the only
            // element created by this call.
            lineString.DeleteFromModel();
            return ret;
        }

        /// <summary>
        /// Copies every vertex of the line string, in order, into a line string element.
        /// </summary>
        private static LineStringElement GetElementForGeometry(LineString lineString, DgnModel dgnModel)
        {
            if (null == lineString)
            {
                return null;
            }

            int pointCount = lineString.GetPointCount();
            if (pointCount <= 0)
            {
                return null;
            }

            // The array is sized from the point count, so each index from 0 to pointCount - 1 is
            // filled once.
            DPoint3d[] points = new DPoint3d[pointCount];

            for (int iter = 0; iter < pointCount; ++iter)
            {
                Bentley.Geometry.DPoint3d point = new Bentley.Geometry.DPoint3d();
                lineString.TryGetPoint(iter, out point);
                DPoint3d netPoint = global::geometry.Item.CreateRoadNetPoint(ref point);
                points[iter] = netPoint;
            }

            return LineStringElement.CreateLineStringElement(dgnModel, null, points);
        }

        /// <summary>
        /// Builds a line element between the segment's two converted end points.
        /// </summary>
        private static LineElement GetElementForGeometry(LineSegment lineSegment, DgnModel dgnModel)
        {
            if (null == lineSegment)
            {
                return null;
            }
            Bentley.Geometry.DPoint3d dpoint3d_start;
            Bentley.Geometry.DPoint3d dpoint3d_end;

            lineSegment.GetLineSegment(out dpoint3d_start, out dpoint3d_end);

            DSegment3d netLineLocal = new DSegment3d();

            DPoint3d netPt1 = global::geometry.Item.CreateNetPoint(ref dpoint3d_start);
            netLineLocal.StartPoint = netPt1;
            DPoint3d netPt2 = global::geometry.Item.CreateNetPoint(ref dpoint3d_end);
            netLineLocal.EndPoint = netPt2;
            LineElement ret = (LineElement)LineElement.CreateLineElement(dgnModel, null, netLineLocal);

            PropertyAnalyzer propertyAnalyzer = new PropertyAnalyzer();
            PropertyContext.QueryElementProperties(ret, propertyAnalyzer);

            return ret;
        }

        /// <summary>
        /// A single coordinate is stored as a zero-length line whose end point is a copy of its
        /// start point.
        /// </summary>
        private static LineElement GetElementForGeometry(Coordinate coo, DgnModel dgnModel)
        {
            if (null == coo)
            {
                return null;
            }

            Bentley.Geometry.DPoint3d dpoint3d = new Bentley.Geometry.DPoint3d(0, 0, 0);
            coo.GetCoordinate(out dpoint3d);

            DSegment3d netLineLocal = new DSegment3d();

            DPoint3d netPt1 = global::geometry.Item.CreateNetPoint(ref dpoint3d);
            netLineLocal.StartPoint = netPt1;
            DPoint3d netPt2 = netLineLocal.StartPoint;
            netLineLocal.EndPoint = netPt2;
            LineElement ret = (LineElement)LineElement.CreateLineElement(dgnModel, null, netLineLocal);

            PropertyAnalyzer propertyAnalyzer = new PropertyAnalyzer();
            PropertyContext.QueryElementProperties(ret, propertyAnalyzer);

            return ret;
        }

        /// <summary>
        /// Creates a text element in the model from a text block holding the text string read from
        /// the geometry.
        /// </summary>
        private static TextHandlerBase GetElementForGeometry(SingleLineText txt, DgnModel dgnModel)
        {
            if (null == txt)
            {
                return null;
            }
            string text = null;
            TextBlock txtblock;
            string font = null;
            int justification = 0;
            double height = 0;
            double width = 0;

            Bentley.Geometry.DPoint3d point3d = new Bentley.Geometry.DPoint3d(0, 0, 0);
            Bentley.Geometry.Common.IPlacement placement = null;

            // All values come back through ref arguments set by GetSingleLineText; only the text
            // string is placed in the block.
            txt.GetSingleLineText(ref placement, ref text, ref font, ref width, ref height, ref justification);

            txtblock = Bentley.DgnPlatformNET.TextBlock.Create(dgnModel);
            txtblock.AppendText(text);

            TextHandlerBase ret = TextHandlerBase.CreateElement(dgnModel, null, txtblock);

            PropertyAnalyzer propertyAnalyzer = new PropertyAnalyzer();
            PropertyContext.QueryElementProperties(ret, propertyAnalyzer);

            return ret;
        }

        /// <summary>
        /// Routes each geometry kind to its typed overload by runtime type, tested in a fixed
        /// order, then styles the result.
        /// </summary>
        private static Element GetElementForGeometry(IGeometry geometry, DgnModel dgnModel)
        {
            Element ret = null;
            try
            {
                if (geometry is Bentley.Geometry.Common.Coordinate coordinate)
                {
                    ret = GetElementForGeometry(coordinate, dgnModel);
                }
                else if (geometry is Bentley.Geometry.Common.LineSegment lineSegment)
                {
                    ret = GetElementForGeometry(lineSegment, dgnModel);
                }
                else if (geometry is Bentley.Geometry.Common.LineString lineString)
                {
                    ret = GetElementForGeometry(lineString, dgnModel);
                }
                else if (geometry is Bentley.Geometry.Common.Polygon polygon)
                {
                    ret = GetElementForGeometry(polygon, dgnModel);
                }
                else if (geometry is Bentley.Geometry.Common.CircularArc circularArc)
                {
                    ret = GetElementForGeometry(circularArc, dgnModel);
                }
                else if (geometry is Bentley.Geometry.Common.IndexedMesh surface)
                {
                    ret = GetElementForGeometry(surface, dgnModel);
                }
                else if (geometry is Bentley.Geometry.Common.TransitionSpiral transitionSpiral)
                {
                    ret = GetElementForGeometry(transitionSpiral, dgnModel);
                }
                else if (geometry is Bentley.Geometry.Common.BsplineCurve bsplineCurve)
                {
                    ret = GetElementForGeometry(bsplineCurve, dgnModel);
                }
                else if (geometry is Bentley.Geometry.Common.CurveChain curveChain)
                {
                    ret = GetElementForGeometry(curveChain, dgnModel);
                }
                else if (geometry is Bentley.Geometry.Common.SingleLineText singleLineText)
                {
                    ret = GetElementForGeometry(singleLineText, dgnModel);
                }
                else
                {
                    // Unsupported geometry types are logged and leave ret null, so SetSymbology
                    // below does nothing.
                    icm.Log.Error(string.Format("Found unsupported an IGeometry item [{0}]", geometry.GetType()));
                }

                // Chains are skipped because their overload has already styled the header from its
                // first component.
                if (!(geometry is Bentley.Geometry.Common.CurveChain))
                {
                    SetSymbology(geometry, ret);
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and not rethrown; an element created before the failure
                // is still returned, e.g. when only the symbology step throws.
                icm.Log.Error(string.Format("Exception in GetElementForGeometry [{0}]", ex.Message));
            }
            return ret;
        }
    }

    /// <summary>
    /// Creates or deletes elements for instances in the model reached through a sync connection.
    /// </summary>
    public class ElementHandler
    {
        /// <summary>
        /// Sync connection given at construction; the model is looked up through it on each call.
        /// </summary>
        private SyncConnection connection_;

        public ElementHandler(SyncConnection con)
        {
            connection_ = con;
        }

        /// <summary>
        /// Returns the element created for an inserted instance, or null when no repository
        /// connection is available or no element was made.
        /// </summary>
        public Element GetElementForInstance(IECInstance instance, ECOperation instanceOperation)
        {
            DgnRepositoryConnection repositoryConnection = null;

            // The repository connection is taken from the sync connection each time it is needed,
            // not cached; without one no element is made.
            if (!DgnRepositoryConnectionAccessor.TryGetFrom(connection_.DgnConnection(), out repositoryConnection))
                return null;
            Element element = ElementCreator.GetDgnPlatformNETElementForInstance(instance, instanceOperation, repositoryConnection.DgnModel);
            // Keeps this handler reachable until element creation has returned, so it cannot be
            // collected while the call that uses its connection is still running.
            GC.KeepAlive(this);
            return element;
        }
    }
}
