/*
 * Internal list of joint kinds. Values number upward from zero in declaration order.
 */
namespace Thinksquirrel.Phys2D.Internal.Joints
{
    internal enum JointType
    {
        Angle,
        Hinge,
        Slider,
        Distance,
        Pulley,
        Gear,
        Wheel,
        Weld,
        Friction,
        FixedMouse,
    }
}
