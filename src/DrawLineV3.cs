/*
 * Networked stroke drawer. During Draw a left-button press starts a stroke from the object's
 * original position and each held frame adds a point. Release, or a crossing when enabled, ends
 * the stroke for good. Each accepted point's rendered position is also appended to four lists on
 * the parent NetworkPlayer, and stopLine marks that player as having drawn. After the stroke the
 * LineRenderer is hidden and the Polygon carries the shape; in Roll the body turns dynamic.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Crosstales.Games.LD36
{
    /// <summary>
    /// Awake reads all three; the NetworkPlayer must sit on this object or on a parent, because
    /// addVertex and stopLine use it without a check.
    /// </summary>
    [RequireComponent(typeof(LineRenderer), typeof(Rigidbody), typeof(Polygon))]
    public class DrawLineV3 : Photon.PunBehaviour
    {

        public bool selfUpdate = true;
        public float Smooth = 0.5f;
        public bool checkSameLineCollisionOnSelfUpdate = false;
        private NetworkPlayer networkPlayer;

        private LineRenderer line;
        private Rigidbody myRigidbody;
        private Polygon polygon;
        private bool isMousePressed;
        private Vector3 mousePos;
        private List<Vector3> pointsList = new List<Vector3>();

        /// <summary>
        /// Set by stopLine and never cleared here, so each instance accepts a single stroke.
        /// </summary>
        private bool isFinished;
        /// <summary>
        /// Position at Awake, put back on each press so the body restarts from its spawn point.
        /// </summary>
        private Vector3 originalPos;

        public int VertexCount
        {
            get
            {
                return pointsList.Count;
            }
        }

        void Awake()
        {
            originalPos = this.transform.position;
            networkPlayer = gameObject.GetComponentInParent<NetworkPlayer>();
            line = gameObject.GetComponent<LineRenderer>();
            line.SetVertexCount(0);
            myRigidbody = GetComponent<Rigidbody>();
            myRigidbody.isKinematic = true;
            polygon = GetComponent<Polygon>();
        }

        void Update()
        {

            if (Context.Data.State == State.Draw && selfUpdate && !isFinished)
            {

                if (Input.GetMouseButtonDown(0))
                {
                    this.transform.position = originalPos;
                    myRigidbody.isKinematic = true;
                    isMousePressed = true;
                    line.SetVertexCount(0);
                    // The Polygon is not touched on press; its outline changes only in stopLine.
                    pointsList.RemoveRange(0, pointsList.Count);

                }
                else if (Input.GetMouseButtonUp(0))
                {
                    stopLine();

                }

                if (isMousePressed)
                {
                    mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    mousePos.z = 0;
                    addVertex(mousePos, true);
                    // The crossing test runs on every added point; it ends the stroke only when
                    // the flag is set.
                    if (isLineCollide() && checkSameLineCollisionOnSelfUpdate)
                    {
                        stopLine();
                    }
                }

            }
            // Only the body turns dynamic here; this class does not track speed or distance.
            if (Context.Data.State == State.Roll)
            {
                myRigidbody.isKinematic = false;
            }
        }


        /// <summary>
        /// Public, so other code can end the stroke. It flags the NetworkPlayer, blocks further
        /// drawing through isFinished, builds the outline from the raw points with z dropped, and
        /// hides the LineRenderer so only the Polygon shows the shape.
        /// </summary>
        public void stopLine()
        {
            networkPlayer.Drawed = true;
            isFinished = true;
            isMousePressed = false;
            List<Vector2> vectors = new List<Vector2>(pointsList.Count);

            for (int i = 0; i < pointsList.Count; i++)
            {
                vectors.Add(new Vector2(pointsList[i].x, pointsList[i].y));
            }



            polygon.Points = vectors;
            polygon.UpdateComponents();

            line.enabled = false;
        }


        Vector3 newPosition(Vector3 currentPosition, Vector2 center)
        {
            return new Vector3(currentPosition.x - center.x,
                               currentPosition.y - center.y, 0);
        }


        /// <summary>
        /// Besides the LineRenderer, the smoothed position goes to NetworkPlayer in four forms:
        /// Vector3, Vector2, and separate x and y lists. All four are appended together, so their
        /// indices stay aligned, while the Polygon later gets the raw points instead. With Smooth
        /// 0.5 the position is the midpoint: (0,0,0) and (2,4,0) give (1,2,0).
        /// </summary>
        public void addVertex(Vector3 pos, bool isCollidable)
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
                networkPlayer.Positions.Add(linePos);
                networkPlayer.Positionsv2.Add(new Vector2(linePos.x, linePos.y));
                networkPlayer.posx.Add(linePos.x);
                networkPlayer.posy.Add(linePos.y);

            }
        }
        /// <summary>
        /// Clears the line and the points only; isFinished stays set and the NetworkPlayer lists
        /// keep their entries.
        /// </summary>
        public void reset()
        {
            line.SetVertexCount(0);
            pointsList.Clear();
        }

        /// <summary>
        /// Checks whether the newest segment's bounding box meets that of an earlier segment that
        /// shares no endpoint with it; fewer than four points cannot return true.
        /// </summary>
        bool isLineCollide()
        {

            if (pointsList.Count < 2)
            {
                return false;
            }

            int max = pointsList.Count - 1;
            myLine[] line = new myLine[max];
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


        bool checkPoints(Vector3 pointA, Vector3 pointB)
        {
            // Exact comparison of x and y; z is ignored.
            return pointA.x == pointB.x && pointA.y == pointB.y;
        }


        /// <summary>
        /// A shared endpoint gives false; otherwise overlapping x and y ranges give true.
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
        struct myLine
        {
            public Vector3 StartPoint;
            public Vector3 EndPoint;
        }
    }

}
