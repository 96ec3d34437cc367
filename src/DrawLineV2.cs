/*
 * Lets the player draw a stroke with mouse or touch during the Draw state and, on release, turns
 * it into the Polygon's outline; in Roll the Rigidbody is freed so the drawn body moves under
 * physics. A press clears the previous stroke and restores the outline captured in Awake. Each
 * held frame adds one world point, and a ray hit on a "bounds"-tagged collider ends the stroke.
 * The same Update writes the body's speed to Context.Data in Roll and Play, and adds up distance
 * in Play; the fail check and the GUIs read both values.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Crosstales.Games.LD36
{
    /// <summary>
    /// Awake fetches all three with GetComponent, so each must be on the same object.
    /// </summary>
    [RequireComponent(typeof(Polygon), typeof(LineRenderer), typeof(Rigidbody))]
    public class DrawLineV2 : MonoBehaviour
    {

        /// <summary>
        /// When false, Update skips the drawing input, but the Roll, speed and distance handling
        /// below still run.
        /// </summary>
        public bool selfUpdate = true;
        /// <summary>
        /// Factor applied to the sum of the last two points to get each rendered line position; see
        /// addVertex.
        /// </summary>
        public float Smooth = 0.75f;
        /// <summary>
        /// Only when true does a crossing of the newest segment end the stroke; the crossing test
        /// itself runs either way.
        /// </summary>
        public bool checkSameLineCollisionOnSelfUpdate = false;

        /// <summary>
        /// Destroyed once the state is Roll.
        /// </summary>
        public GameObject Bounds;

        private bool confirmed;
        private LineRenderer line;
        private Rigidbody myRigidbody;
        private Polygon polygon;
        private bool isMousePressed;
        private Vector3 mousePos;
        /// <summary>
        /// Raw world points of the current stroke with z set to 0; the Polygon receives these,
        /// while the LineRenderer shows the smoothed positions.
        /// </summary>
        private List<Vector3> pointsList = new List<Vector3>();
        /// <summary>
        /// Outline the Polygon had at Awake; it is put back whenever a new stroke starts.
        /// </summary>
        private List<Vector2> originalPolygonPoints;

        /// <summary>
        /// Grows and clears together with the LineRenderer's vertex count, so the two match.
        /// </summary>
        public int VertexCount
        {
            get
            {
                return pointsList.Count;
            }
        }

        /// <summary>
        /// Starts with an empty line and a kinematic body, so nothing renders and gravity does not
        /// act while the player draws.
        /// </summary>
        void Awake()
        {
            line = gameObject.GetComponent<LineRenderer>();
            line.SetVertexCount(0);
            myRigidbody = GetComponent<Rigidbody>();
            myRigidbody.isKinematic = true;
            polygon = GetComponent<Polygon>();
            originalPolygonPoints = polygon.Points;
        }

        void Update()
        {

            if (Context.Data.State == State.Draw && selfUpdate)
            {

                // Desktop draws with the right button (1) and handheld with button 0; the two
                // branches otherwise do the same.
                if (SystemInfo.deviceType == DeviceType.Desktop)
                {

                    if (Input.GetMouseButtonDown(1))
                    {
                        // Right mouse button has been pressed
                        myRigidbody.isKinematic = true;
                        isMousePressed = true;
                        // Clearing both the line and the stored points makes each press start from
                        // nothing, and the outline stays at its Awake shape until release.
                        line.SetVertexCount(0);
                        pointsList.RemoveRange(0, pointsList.Count);
                        polygon.Points = originalPolygonPoints;
                        polygon.UpdateComponents();

                    }
                    else if (Input.GetMouseButtonUp(1))
                    {
                        stopLine();
                    }

                    if (isMousePressed)
                    {
                        RaycastHit hit;
                        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                        // A hit on a "bounds"-tagged collider ends the stroke; a hit on anything
                        // else, or no hit at all, adds the cursor point.
                        if (Physics.Raycast(ray, out hit))
                        {
                            if (hit.transform.tag.Equals("bounds"))
                            {
                                stopLine();
                            }
                            else
                            {
                                addPoints();
                            }
                        }
                        else
                        {
                            addPoints();
                        }
                    }
                }
                else if (SystemInfo.deviceType == DeviceType.Handheld)
                {
                    if (Input.GetMouseButtonDown(0))
                    {
                        myRigidbody.isKinematic = true;
                        isMousePressed = true;
                        line.SetVertexCount(0);
                        pointsList.RemoveRange(0, pointsList.Count);
                        polygon.Points = originalPolygonPoints;
                        polygon.UpdateComponents();
                    }
                    else if (Input.GetMouseButtonUp(0))
                    {
                        stopLine();
                    }


                    if (isMousePressed)
                    {
                        RaycastHit hit;
                        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                        if (Physics.Raycast(ray, out hit))
                        {
                            if (hit.transform.tag.Equals("bounds"))
                            {
                                stopLine();
                            }
                            else
                            {
                                addPoints();
                            }
                        }
                        else
                        {
                            addPoints();
                        }

                    }
                }

            }

            // Runs on every Roll frame: the bounds object is removed and the body becomes dynamic,
            // so physics moves the drawn shape.
            if (Context.Data.State == State.Roll)
            {
                Destroy(Bounds);

                myRigidbody.isKinematic = false;
            }

            // The body's speed drives the play canvas and the fail check; in Play it adds up to
            // the distance travelled.
            if (Context.Data.State == State.Roll || Context.Data.State == State.Play)
            {
                Context.Data.CurrentSpeed = myRigidbody.velocity.magnitude;
            }
            // Speed times frame time adds up the path: 5 units/s over a 0.02 s frame adds 0.1.
            if (Context.Data.State == State.Play)
            {
                Context.Data.DistanceTravelled += Context.Data.CurrentSpeed * Time.deltaTime;
            }

        }
        /// <summary>
        /// Converts the cursor to world space and sets z to 0, so every stored point lies in the z
        /// = 0 plane.
        /// </summary>
        void addPoints()
        {
            mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mousePos.z = 0;
            addVertex(mousePos, true);

            // isLineCollide is evaluated first, so the crossing test runs over all segments on
            // every added point even when the flag is off.
            if (isLineCollide() && checkSameLineCollisionOnSelfUpdate)
            {
                stopLine();
            }
        }

        /// <summary>
        /// Ends the stroke and drops each point's z to build the outline in stroke order; with no
        /// points, an empty list is handed on. The LineRenderer keeps showing the stroke.
        /// </summary>
        void stopLine()
        {

            isMousePressed = false;
            List<Vector2> vectors = new List<Vector2>(pointsList.Count);

            for (int i = 0; i < pointsList.Count; i++)
            {
                vectors.Add(new Vector2(pointsList[i].x, pointsList[i].y));
            }

            polygon.Points = vectors;
            polygon.UpdateComponents();
        }

        Vector3 newPosition(Vector3 currentPosition, Vector2 center)
        {
            return new Vector3(currentPosition.x - center.x,
                               currentPosition.y - center.y, 0);
        }


        /// <summary>
        /// Appends a point unless the current mousePos is already stored, grows the LineRenderer by
        /// one and sets only its newest position. From the second point on, that position is
        /// (previous + newest) * Smooth per axis: with Smooth 0.75, (0,0,0) and (2,4,0) give
        /// (1.5,3,0). The first point is used as it is.
        /// </summary>
        void addVertex(Vector3 pos, bool isCollidable)
        {

            if (!pointsList.Contains(mousePos))
            {
                pointsList.Add(pos);
                line.SetVertexCount(pointsList.Count);

                Vector3 linePos;
                if (pointsList.Count >= 2)
                {
                    linePos = new Vector3((pointsList[pointsList.Count - 2].x +
                                      pointsList[pointsList.Count - 1].x) * Smooth,
                                      (pointsList[pointsList.Count - 2].y +
                                      pointsList[pointsList.Count - 1].y) * Smooth,
                                      (pointsList[pointsList.Count - 2].z +
                                      pointsList[pointsList.Count - 1].z) * Smooth);
                }
                else
                {
                    linePos = pointsList[pointsList.Count - 1];
                }

                line.SetPosition(pointsList.Count - 1, linePos);

            }
        }
        /// <summary>
        /// Clears the line and the points but leaves the Polygon's outline as it was.
        /// </summary>
        void reset()
        {
            line.SetVertexCount(0);
            pointsList.Clear();
        }

        /// <summary>
        /// Tests the newest segment against each earlier one. A segment sharing an endpoint with it
        /// never counts, so the one directly before it is always skipped, and fewer than four
        /// points always give false.
        /// </summary>
        bool isLineCollide()
        {

            if (pointsList.Count < 2)
            {
                return false;
            }

            int max = pointsList.Count - 1;
            myLine[] line = new myLine[max];
            // Filled only when there are at least two segments; with one segment the loop below
            // does not run, so the unfilled entry is never read.
            if (max > 1)
            {

                for (int i = 0; i < max; i++)
                {
                    line[i].StartPoint = pointsList[i];
                    line[i].EndPoint = pointsList[i + 1];
                }
            }

            for (int i = 0; i < max - 1; i++)
            {
                // The newest segment, the same on every pass.
                myLine l2;
                l2.StartPoint = pointsList[pointsList.Count - 2];
                l2.EndPoint = pointsList[pointsList.Count - 1];

                if (isLinesIntersect(line[i], l2))
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Exact float equality on x and y only; z is ignored.
        /// </summary>
        bool checkPoints(Vector3 pointA, Vector3 pointB)
        {
            return pointA.x == pointB.x && pointA.y == pointB.y;
        }


        /// <summary>
        /// Returns false when the segments share any endpoint; otherwise true when both their x
        /// ranges and their y ranges overlap, which means their bounding boxes touch. For example,
        /// (0,0)-(2,0) and (1,1)-(3,1) overlap in x but not in y, so they give false.
        /// </summary>
        bool isLinesIntersect(myLine L1, myLine L2)
        {
            if (checkPoints(L1.StartPoint, L2.StartPoint) ||
                checkPoints(L1.StartPoint, L2.EndPoint) ||
                checkPoints(L1.EndPoint, L2.StartPoint) ||
                checkPoints(L1.EndPoint, L2.EndPoint))
            {
                return false;
            }
            return (Mathf.Max(L1.StartPoint.x, L1.EndPoint.x) >= Mathf.Min(L2.StartPoint.x, L2.EndPoint.x) &&
                    Mathf.Max(L2.StartPoint.x, L2.EndPoint.x) >= Mathf.Min(L1.StartPoint.x, L1.EndPoint.x) &&
                    Mathf.Max(L1.StartPoint.y, L1.EndPoint.y) >= Mathf.Min(L2.StartPoint.y, L2.EndPoint.y) &&
                    Mathf.Max(L2.StartPoint.y, L2.EndPoint.y) >= Mathf.Min(L1.StartPoint.y, L1.EndPoint.y));
        }
        /// <summary>
        /// The two endpoints of one stroke segment, used only by the crossing test.
        /// </summary>
        struct myLine
        {
            public Vector3 StartPoint;
            public Vector3 EndPoint;
        }
    }

}
