/*
 * Drives a two-wheeled truck through two hinge-joint motors and a body force. It also changes the
 * body drag depending on whether the wheels touch the ground. idle, moveFront and moveBehind each
 * tween the motor speeds and the body force from their current values to new targets. Starting a
 * new tween cancels the running one, so switching direction blends smoothly. Awake sets up
 * collision counting and then calls idle.
 */
using System;
using System.Linq;
using UnityEngine;

public class TruckController : MonoBehaviour
{
    public float behindWheelMotorForce;
    public float frontWheelMotorForceRatioByBehindWheel;
    public float bodyForce;
    public HingeJoint2D frontWheel;
    public HingeJoint2D behindWheel;
    public ConstantForceAll2D mainBodyConstantForce;
    public float bootTime;
    public AnimationCurve bootCurve;
    public float brakeTime;
    public AnimationCurve brakeCurve;
    public Rigidbody2D[] dragScaleBodies;
    public float groundDragScale = 1;
    private float[] bodiesAirDrag;

    private TweenAction action;

    private float lastStateTime;

    private void Awake()
    {
        // Stores each body's starting drag, which is used as the airborne value.
        bodiesAirDrag = new float[dragScaleBodies.Length];
        for (int i = 0; i < dragScaleBodies.Length; i++)
        {
            bodiesAirDrag[i] = dragScaleBodies[i].drag;
        }
        CollisionEnterExitCallback2D frontCollisionCallback = frontWheel.connectedBody.gameObject.AddComponent<CollisionEnterExitCallback2D>();
        CollisionEnterExitCallback2D behindCollisionCallback = behindWheel.connectedBody.gameObject.AddComponent<CollisionEnterExitCallback2D>();
        // Contact counters for each wheel, shared by the listeners below. An enter adds one and an
        // exit takes one away.
        int frontWheelGroundings = 0;
        int behindWheelGroundings = 0;
        Action updateMainBodyDrag = new Action(() =>
        {
            // Drag is scaled whenever at least one wheel has a contact. For example, a base drag
            // of 0.2 with groundDragScale 5 gives 1.0 on the ground and 0.2 in the air.
            if (frontWheelGroundings == 0 && behindWheelGroundings == 0)
            {
                for (int i=0; i<dragScaleBodies.Length; i++)
                {
                    dragScaleBodies[i].drag = bodiesAirDrag[i];
                }
            }
            else
            {
                for (int i = 0; i < dragScaleBodies.Length; i++)
                {
                    dragScaleBodies[i].drag = groundDragScale * bodiesAirDrag[i];
                }
            }
        });
        frontCollisionCallback.onCollisionEnter.AddListener((GameObject obj, Collision2D collision) =>
        {
            frontWheelGroundings++;
            updateMainBodyDrag();
        });
        frontCollisionCallback.onCollisionExit.AddListener((GameObject obj, Collision2D collision) =>
        {
            frontWheelGroundings--;
            updateMainBodyDrag();
        });
        behindCollisionCallback.onCollisionEnter.AddListener((GameObject obj, Collision2D collision) =>
        {
            behindWheelGroundings++;
            updateMainBodyDrag();
        });
        behindCollisionCallback.onCollisionExit.AddListener((GameObject obj, Collision2D collision) =>
        {
            behindWheelGroundings--;
            updateMainBodyDrag();
        });
        idle();
    }

    public void idle()
    {
        // Braking lasts at most brakeTime, and less if the last state began more recently. With
        // brakeTime 1 and a 0.3 s press, the tween takes 0.3 s.
        setState(0, 0, 0, Mathf.Min(brakeTime, Time.time - lastStateTime), brakeCurve);
        lastStateTime = Time.time;
    }

    public void moveFront()
    {
        // The front wheel gets the rear speed times the ratio, and the body force points along
        // negative local x. moveBehind flips all three signs.
        setState(behindWheelMotorForce * frontWheelMotorForceRatioByBehindWheel, behindWheelMotorForce, -bodyForce, bootTime, bootCurve);
        lastStateTime = Time.time;
    }

    public void moveBehind()
    {
        setState(-behindWheelMotorForce * frontWheelMotorForceRatioByBehindWheel, -behindWheelMotorForce, bodyForce, bootTime, bootCurve);
        lastStateTime = Time.time;
    }

    private void setState(float frontForce, float behindForce, float bodyForce, float duration, AnimationCurve curve)
    {
        // Destroying the running tween first keeps two tweens from writing the same values.
        if (action != null) Destroy(action);
        // The starting values are captured now, so each tween blends from wherever the last one
        // stopped.
        float currentFrontWheelForce = getMotorForce(frontWheel);
        float currentBehindWheelForce = getMotorForce(behindWheel);
        Vector2 currentRelativeForce = mainBodyConstantForce.relativeForce;
        action = TweenAction.addTweenAction(gameObject, (value) =>
        {
            setMotorForce(frontWheel, Mathf.Lerp(currentFrontWheelForce, frontForce, value));
            setMotorForce(behindWheel, Mathf.Lerp(currentBehindWheelForce, behindForce, value));
            mainBodyConstantForce.relativeForce = Vector2.Lerp(currentRelativeForce, new Vector2(bodyForce, 0), value);
        }, new Vector2(0, 1), duration, curve);
    }

    private void setMotorForce(HingeJoint2D joint2D, float force)
    {
        joint2D.useMotor = true;
        // JointMotor2D is a struct, so it is copied, changed and assigned back.
        JointMotor2D motor = joint2D.motor;
        motor.motorSpeed = force;
        joint2D.motor = motor;
    }

    private float getMotorForce(HingeJoint2D joint2D)
    {
        return joint2D.motor.motorSpeed;
    }

    private void stopMotorForce(HingeJoint2D joint2D)
    {
        joint2D.useMotor = false;
    }

    public bool frontIsLeft()
    {
        // Compares the two wheels' local x positions, which tells which way the truck faces.
        return frontWheel.transform.localPosition.x < behindWheel.transform.localPosition.x;
    }

    [Serializable]
    public class TimeFloat
    {
        [NonSerialized]
        private float time;
        public float duration;
        public Vector2 valueRange;
        public AnimationCurve curve;

        /// <summary>
        /// Adds deltaTime to the elapsed time, then evaluates the curve at elapsed over duration
        /// and maps the result into valueRange without clamping. For example, with duration 2 and
        /// elapsed 1, the curve is read at 0.5.
        /// </summary>
        public float getValue(float deltaTime)
        {
            this.time += deltaTime;
            return Mathf.LerpUnclamped(valueRange.x, valueRange.y, curve.Evaluate(time / duration));
        }

        public void resetTime(bool start = true)
        {
            // Resetting with start false puts the time at the end of the curve.
            time = start ? 0 : duration;
        }
    }
}
