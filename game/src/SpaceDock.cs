/*
 * Lays out the space dock scene for the screen's aspect ratio and animates a score sign. On Start,
 * one set of dummy child transforms is picked by aspect ratio, their positions and rotations are
 * copied onto the dock's movable parts, and a matching dock mesh is assigned. ShowScoreSign is a
 * coroutine that moves the sign root along a curve, and ShowSignIsShowing keeps a second run from
 * starting while one is in progress.
 */
using System.Collections;
using UnityEngine;

public class SpaceDock : MonoBehaviour
{
    public Transform characterManagerTransform;
    public Transform shipDiscTransform;
    public Transform scoreSignTransform;
    public Transform scoreSignAnimRoot;
    public Transform playGameTransform;
    public Transform changePilotTransform;
    public Transform spaceheadsTitleTransform;
    public MeshFilter spaceDockMeshFilter;
    /// <summary>
    /// Indexed by layout: 0 for 3:4, 1 for 2:3, 2 for both 16x9 layouts, so it needs at least three
    /// entries.
    /// </summary>
    public Mesh[] spaceDockMesh;

    // Score sign animation
    Vector3 scoreSignOnScreen;
    Vector3 scoreSignOffScreen;
    /// <summary>
    /// Sampled over normalized time from 0 to 1; its output is scaled by 0.25 into an upward local
    /// offset of the sign root.
    /// </summary>
    public AnimationCurve scoreSignAnimCurve;
    float scoreSignAnimTime;
    /// <summary>
    /// Seconds for one full pass of the curve; each frame adds deltaTime divided by this, so it
    /// must be positive.
    /// </summary>
    public float scoreSignAnimTimeLength;

    public Transform cameraTransform;

    float handheldAniTime;
    public ParticleSystem meteoriteSystem;
    public Animation tapSign;


    /// <summary>
    /// True while a ShowScoreSign run is in progress, which makes any new run exit at once.
    /// </summary>
    public bool ShowSignIsShowing { get; private set; }

    void Start()
    {
        // Each case finds its dummies by path under one layout folder; a missing child makes Find
        // return null, and SetTransforms would then fail when it reads it.
        switch (SFTools.GetAspectRatio())
        {
            case ScreenAspectRatio.AR3by4:
                SetTransforms(
                    transform.Find("SpacedockPosDummies/4x3SpacedockTransformDummy/ShipDiscTransformDummy"),
                    transform.Find("SpacedockPosDummies/4x3SpacedockTransformDummy/CharacterManagerTransformDummy"),
                    transform.Find("SpacedockPosDummies/4x3SpacedockTransformDummy/ScoreSignTransformDummy"),
                    transform.Find("SpacedockPosDummies/4x3SpacedockTransformDummy/PlayGameTransformDummy"),
					transform.Find("SpacedockPosDummies/4x3SpacedockTransformDummy/ChangePilotTransformDummy"),
					transform.Find("SpacedockPosDummies/4x3SpacedockTransformDummy/SpaceheadsTitleTransformDummy"));

                spaceDockMeshFilter.mesh = spaceDockMesh[0];
                break;
            case ScreenAspectRatio.AR2by3:
                SetTransforms(
                    transform.Find("SpacedockPosDummies/3x2SpacedockTransformDummy/ShipDiscTransformDummy"),
                    transform.Find("SpacedockPosDummies/3x2SpacedockTransformDummy/CharacterManagerTransformDummy"),
                    transform.Find("SpacedockPosDummies/3x2SpacedockTransformDummy/ScoreSignTransformDummy"),
                    transform.Find("SpacedockPosDummies/3x2SpacedockTransformDummy/PlayGameTransformDummy"),
					transform.Find("SpacedockPosDummies/3x2SpacedockTransformDummy/ChangePilotTransformDummy"),
					transform.Find("SpacedockPosDummies/3x2SpacedockTransformDummy/SpaceheadsTitleTransformDummy"));
                spaceDockMeshFilter.mesh = spaceDockMesh[1];
                break;
            case ScreenAspectRatio.AR9by16:
                SetTransforms(
                    transform.Find("SpacedockPosDummies/16x9SpacedockTransformDummy/ShipDiscTransformDummy"),
                    transform.Find("SpacedockPosDummies/16x9SpacedockTransformDummy/CharacterManagerTransformDummy"),
                    transform.Find("SpacedockPosDummies/16x9SpacedockTransformDummy/ScoreSignTransformDummy"),
                    transform.Find("SpacedockPosDummies/16x9SpacedockTransformDummy/PlayGameTransformDummy"),
					transform.Find("SpacedockPosDummies/16x9SpacedockTransformDummy/ChangePilotTransformDummy"),
					transform.Find("SpacedockPosDummies/16x9SpacedockTransformDummy/SpaceheadsTitleTransformDummy"));

                spaceDockMeshFilter.mesh = spaceDockMesh[2];

                break;
            // 9:15 screens reuse the 16x9 dummies and mesh instead of having a layout of their
            // own.
            case ScreenAspectRatio.AR9by15:
               SetTransforms(
                   transform.Find("SpacedockPosDummies/16x9SpacedockTransformDummy/ShipDiscTransformDummy"),
                   transform.Find("SpacedockPosDummies/16x9SpacedockTransformDummy/CharacterManagerTransformDummy"),
                   transform.Find("SpacedockPosDummies/16x9SpacedockTransformDummy/ScoreSignTransformDummy"),
                   transform.Find("SpacedockPosDummies/16x9SpacedockTransformDummy/PlayGameTransformDummy"),
				   transform.Find("SpacedockPosDummies/16x9SpacedockTransformDummy/ChangePilotTransformDummy"),
				   transform.Find("SpacedockPosDummies/16x9SpacedockTransformDummy/SpaceheadsTitleTransformDummy"));
               spaceDockMeshFilter.mesh = spaceDockMesh[2];
               break;
            case ScreenAspectRatio.Unsupported:
                Debug.Log("Unsupported Aspect Ratio - Defaulting to 9:16");
                // Jumps to the 9:16 branch, so unsupported screens get the 16x9 layout.
                goto case ScreenAspectRatio.AR9by16;
        }
        // Meteorite emission follows whether this component is enabled at the time Start runs.
        meteoriteSystem.enableEmission = enabled;
        
    }

    /// <summary>
    /// Copies world position and rotation, but not scale, from each dummy onto its matching part;
    /// all six parameters are Transforms, so their order must match the call sites.
    /// </summary>
    void SetTransforms(Transform shipDiscTransformDummy, Transform characterManagerTransformDummy, Transform scoreSignTransformDummy, Transform playGameTransformDummy, Transform changePilotTransformDummy, Transform spaceheadsTitleTransformDummy)
    {
        shipDiscTransform.position = shipDiscTransformDummy.position;
        shipDiscTransform.rotation = shipDiscTransformDummy.rotation;

        characterManagerTransform.position = characterManagerTransformDummy.position;
        characterManagerTransform.rotation = characterManagerTransformDummy.rotation;

        scoreSignTransform.position = scoreSignTransformDummy.position;
        scoreSignTransform.rotation = scoreSignTransformDummy.rotation;

        playGameTransform.position = playGameTransformDummy.position;
        playGameTransform.rotation = playGameTransformDummy.rotation;

        changePilotTransform.position = changePilotTransformDummy.position;
        changePilotTransform.rotation = changePilotTransformDummy.rotation;

		spaceheadsTitleTransform.position = spaceheadsTitleTransformDummy.position;
		spaceheadsTitleTransform.rotation = spaceheadsTitleTransformDummy.rotation;

    }

    /// <summary>
    /// Must be started with StartCoroutine; each frame it advances normalized time, repositions the
    /// sign, and yields until the next frame.
    /// </summary>
    public IEnumerator ShowScoreSign()
    {
        if (ShowSignIsShowing)
        {
            yield break;
        }

        ShowSignIsShowing = true;
        // Starting from zero on every run replays the whole curve.
        scoreSignAnimTime = 0.0f;

        do
        {
            // With a length of 0.5 s at 0.1 s per frame, time grows by 0.2 per frame and reaches 1
            // after five frames; the last step can go past 1, so the curve may be sampled just
            // beyond its end.
            scoreSignAnimTime += Time.deltaTime / scoreSignAnimTimeLength;
            scoreSignAnimRoot.localPosition = Vector3.up * scoreSignAnimCurve.Evaluate(scoreSignAnimTime) * 0.25f;
            yield return null;

        } while (scoreSignAnimTime < 1.0f);

        // Cleared only after the loop completes; if the coroutine is stopped early, the flag stays
        // true.
        ShowSignIsShowing = false;


    }
}
