/*
 * Lays out the given GameObjects evenly around a ring of child pivots and turns the whole ring one
 * slot per horizontal swipe, using DOTween. Create must run before the first swipe, because Rotate
 * indexes into chars and uses delta, and both are set only there. Each frame, Update reads touch
 * input through Swipe. Mouse does the same for mouse input. A horizontal gesture ends in Rotate,
 * which shrinks the front piece, tweens the ring by one slot, and enlarges the new front piece.
 * The rotating flag rejects new turns until the current tween finishes.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Circle : MonoBehaviour
{
    public List<Transform> chars;
    public List<GameObject> pedine;

    public float radius;
    private float delta;
    private int currentChar;
    
    void Update()
    {   
        Swipe();
    }

    public void Create(List<GameObject> p, float radius)
    {
        pedine = p;
        this.radius = radius;

        chars = new List<Transform>();
        for (int i = 0; i < p.Count; i++)
        {
            CreateCharge(i);
        }

        // Angle of one slot. For example, 4 pieces give 90 degrees per turn.
        delta = 360.0f / p.Count;

        // Starts on the middle index: 5 pieces give 2, and 4 pieces give 2. An empty list makes
        // chars[0] throw here.
        currentChar = (int)(p.Count / 2.0f);
        chars[currentChar].localScale = Vector3.one * 2.0f;
    }

    public void CreateCharge(int i)
    {
        Transform StartPosition = new GameObject("Rotater").transform;
        StartPosition.SetParent(transform, false);

        // Each pivot is turned i slots around Y, so offsetting the piece along its local z places
        // it on the ring.
        StartPosition.localRotation = Quaternion.Euler(0, i * 360.0f / pedine.Count, 0);

        GameObject c = pedine[i];
        c.transform.SetParent(StartPosition, false);
        c.transform.localPosition = new Vector3(0, 0, radius);
        c.transform.localEulerAngles = new Vector3(0, -45f, 0);

        chars.Add(c.transform);
    }

    private Vector2 firstPressPos;
    private Vector2 secondPressPos;
    private Vector2 currentSwipe;

    public void Swipe()
    {
        if (Input.touches.Length > 0)
        {
            Touch t = Input.GetTouch(0);

            if (t.phase == TouchPhase.Began)
            {
                firstPressPos = new Vector2(t.position.x, t.position.y);
            }

            if (t.phase == TouchPhase.Ended)
            {
                secondPressPos = new Vector2(t.position.x, t.position.y);
                // The Vector3 is converted implicitly to the Vector2 field, dropping z.
                currentSwipe = new Vector3(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);

                // After normalizing, |y| < 0.5 means the gesture is within 30 degrees of
                // horizontal. A zero-length tap stays zero, so neither branch runs.
                currentSwipe.Normalize();

                if (currentSwipe.x < 0)
                {
                    if (currentSwipe.y > -0.5f && currentSwipe.y < 0.5f)
                    {
                        // A leftward swipe turns the ring by +delta and moves the front index
                        // down.
                        Rotate(1);
                    }
                }

                if (currentSwipe.x > 0)
                {
                    if (currentSwipe.y > -0.5f && currentSwipe.y < 0.5f)
                    {
                        Rotate(-1);
                    }
                }
            }
        }
    }

    public void Mouse()
    {
        if (Input.GetMouseButtonDown(0))
        {
            firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }

        if (Input.GetMouseButtonUp(0))
        {
            secondPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            currentSwipe = new Vector2(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);

            currentSwipe.Normalize();

            if (currentSwipe.x < 0)
            {
                if (currentSwipe.y > -0.5f && currentSwipe.y < 0.5f)
                {
                    Rotate(1);
                }
            }

            if (currentSwipe.x > 0)
            {
                if (currentSwipe.y > -0.5f && currentSwipe.y < 0.5f)
                {
                    Rotate(-1);
                }
            }
        }
    }

    private bool rotating;
    public void Rotate(int i)
    {
        if (rotating)
            return;

        rotating = true;

        chars[currentChar].DOScale(Vector3.one, 0.5f);

        if (i > 0)
        {
            // The target builds on the current angle. That angle is settled, because rotating
            // blocks a new turn until this tween completes.
            transform.DORotate(new Vector3(0, transform.localEulerAngles.y + delta, 0), 0.5f, RotateMode.Fast).OnComplete(delegate { rotating = false; });
            currentChar = (currentChar - 1 >= 0 ? (currentChar - 1) : (chars.Count - 1));
        }
        else
        {
            transform.DORotate(new Vector3(0, transform.localEulerAngles.y - delta, 0), 0.5f, RotateMode.Fast).OnComplete(delegate { rotating = false; });
            currentChar = (currentChar + 1) % chars.Count;
        }

        chars[currentChar].DOScale(Vector3.one * 2.0f, 0.5f);
        // Each piece needs an Animator, or GetComponent returns null and this call throws.
        chars[currentChar].GetComponent<Animator>().SetTrigger("Attack");
    }
}
