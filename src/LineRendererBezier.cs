/*
 * Samples cubic Bezier curves between pairs of level markers on the map and can scatter those
 * markers randomly. Each LevelButton holds four RectTransforms: two endpoints and two controls.
 * GetPoints shifts their anchored positions by a fixed offset and samples 21 points along the
 * curve. GenerateMap is a one-shot action guarded by generateMap: it repositions every level's
 * start point and controls, then clears the flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LineRendererBezier : MonoBehaviour
{
    [Serializable]
    public class LevelButton
    {
        public RectTransform pointA, pointB;
        public RectTransform ctrlA, ctrlB;

        public LevelButton(Transform pA, Transform pB, Transform cA, Transform cB)
        {
            pointA = pA.GetComponent<RectTransform>();
            pointB = pB.GetComponent<RectTransform>();
            ctrlA = cA.GetComponent<RectTransform>();
            ctrlB = cB.GetComponent<RectTransform>();
        }

        /// <summary>
        /// Samples stepCount + 1 points, so t runs 0, 0.05, … 1 and both endpoints are included.
        /// </summary>
        List<Vector3> Points(Vector2 pA, Vector2 pB, Vector2 cA, Vector2 cB)
        {
            int stepCount = 20;
            List<Vector3> points = new List<Vector3>();
            for (int i = 0; i <= stepCount; i++)
            {
                float t = (i * 1f) / (stepCount * 1f);

                points.Add(GetBezierPoint(t, pA, pB, cA, cB));
            }
            return points;
        }

        public List<Vector3> GetPoints(Vector2 off)
        {
            Vector2 mapOffset = new Vector2(168.67f, -336.75f);
            return Points(pointA.anchoredPosition + mapOffset, pointB.anchoredPosition + mapOffset, ctrlA.anchoredPosition + mapOffset, ctrlB.anchoredPosition + mapOffset);
        }
    }

    static Vector2 GetBezierPoint(float t, Vector2 pA, Vector2 pB, Vector2 cA, Vector2 cB)
    {
        // Only x uses the control points. The y control values are fixed at 33% and 66% of the way
        // from pA.y to pB.y. For example, with pA.y 0 and pB.y 100 they are 33 and 66, so y moves
        // steadily and only the controls' x bend the path sideways.
        return new Vector2(CubicBezierX(t, pA.x, cA.x, cB.x, pB.x), CubicBezierY(t, pA.y, (pB.y - pA.y) * 0.33f + pA.y, (pB.y - pA.y) * 0.66f + pA.y, pB.y));
    }

    static float CubicBezierX(float t, float x0, float x1, float x2, float x3)
    {
        return x0 * Mathf.Pow((1 - t), 3) + x1 * 3 * t * Mathf.Pow((1 - t), 2) + x2 * 3 * Mathf.Pow(t, 2) * (1 - t) + x3 * Mathf.Pow(t, 3);
    }

    static float CubicBezierY(float t, float y0, float y1, float y2, float y3)
    {
        return y0 * Mathf.Pow((1 - t), 3) + y1 * 3 * t * Mathf.Pow((1 - t), 2) + y2 * 3 * Mathf.Pow(t, 2) * (1 - t) + y3 * Mathf.Pow(t, 3);
    }

    public bool editBeziers;

    public bool generateMap = false;
    public List<LevelButton> levels;
    public void GenerateMap()
    {
        if (!generateMap) return;

        int idx = 0;
        foreach (LevelButton lvl in levels)
        {
            // Even indexes push the controls to negative x and odd ones to positive x, so
            // neighbouring curves bow in opposite directions.
            float side = idx % 2 == 0 ? -1f : 1f;
            // Start points stack 100 units apart from y -250: index 3 gets y 50.
            lvl.pointA.anchoredPosition = new Vector2(UnityEngine.Random.Range(-70f, 70f), -250f + idx * 100);
            lvl.ctrlA.anchoredPosition = new Vector2(UnityEngine.Random.Range(0f, 100f) * side, lvl.ctrlA.anchoredPosition.y);
            lvl.ctrlB.anchoredPosition = new Vector2(UnityEngine.Random.Range(0f, 100f) * side, lvl.ctrlB.anchoredPosition.y);
            idx++;
        }
        generateMap = false;
    }
}
