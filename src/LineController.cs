/*
 * Draws a line through the StarPoints markers and runs a trail along it over and over. Start reads
 * the LineRenderer, copies the markers' positions into it, then starts a coroutine that waits,
 * snaps the trail to the first point and tweens it along every line position. The tween's
 * completion restarts the coroutine while the object is active, so each cycle is a 2 s pause and a
 * 3 s run.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class LineController : MonoBehaviour {

    private LineRenderer lineRen;

    public Transform[] StarPoints;

    public TrailRenderer trail;

    float timeRun = 3;

    Coroutine routine;
    public bool isCompletePath = true;

    void Start () {
        lineRen = GetComponent<LineRenderer>();
        DrawLine();
        SetMoveEffect();
    }

    protected void OnEnable()
    {
    }

    private void DrawLine()
    {
        var tmpPoints = new Vector3[StarPoints.Length];
        for (int i = 0; i <StarPoints.Length; i++)
        {
            Debug.Log(i);
            // Takes the marker's RectTransform origin in world space; z is then forced to 1 for
            // every point.
            tmpPoints[i] = StarPoints[i].GetComponent<RectTransform>().TransformPoint(Vector3.zero);
            tmpPoints[i].z = 1;
        }
        lineRen.numPositions = tmpPoints.Length;
        lineRen.SetPositions(tmpPoints);
       
    }


    void SetMoveEffect()
    {
        // Only one routine is kept: a routine still in its wait is stopped before a new one
        // starts.
        if (routine != null)
        {
            StopCoroutine(routine);
            routine = null;
        }
        routine = StartCoroutine(_SetMoveRoutine());
    }

    IEnumerator _SetMoveRoutine(float timeDelay = 2f)
    {
        yield return MathUtils.GetWaitForSeconds(timeDelay);
        Reset(true);
        var listPath = new List<Vector3>();
        for (int i = 0; i < lineRen.numPositions; i++)
        {
            listPath.Add(lineRen.GetPosition(i));
        }

        var pathlist = listPath.ToArray();
        isCompletePath = false;
        var pathTween = trail.transform.DOPath(pathlist, timeRun,PathType.Linear,PathMode.Full3D,10)
        .OnComplete(
            delegate
            {
                isCompletePath = true;
                if (gameObject.activeSelf)
                {
                    SetMoveEffect();
                }
            });
        pathTween.SetEase(Ease.Linear);
    }

    void Reset(bool initial = false)
    {
        trail.Clear();
        trail.transform.position = lineRen.GetPosition(0);
    }
}
