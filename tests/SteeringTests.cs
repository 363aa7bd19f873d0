/*
 * Checks steering at two levels: host touch and drag commands, where a swipe moves the human
 * runner in the camera's frame and release stops it, and direct calls to Physic, which turns a
 * body by bounded angular steps and changes speed by acceleration and deceleration along its
 * facing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SteeringTests : Play
{
    [Fact]
    public void DragMovesTheRunnerTheWayTheSwipePointsAsTheCameraSeesIt()
    {
        Start();
        Do("click Play");
        Player l_User = PlayerManager.Instance.GetPlayers().Single(x => x.PlayerType == PlayerType.Human);

        // The camera rig turned a quarter to the right: its forward is world +x, its right world -z.
        MainCamera.Instance.transform.rotation = Quaternion.Euler(0, 90, 0);

        Vector3 l_Start = l_User.transform.position;
        Do("touch 540 800", "drag 540 1100", "wait 0.8");
        Vector3 l_Up = l_User.transform.position - l_Start;
        // Screen y 800 to 1100 is a swipe up, which must move the runner over 30 units along world
        // +x with z drift under a quarter of that.
        Assert.True(l_Up.x > 30 && Mathf.Abs(l_Up.z) < l_Up.x / 4, "swipe up moved " + l_Up);

        Do("release", "wait 0.7");
        Vector3 l_Stopped = l_User.transform.position;
        Do("wait 0.2");
        // A further 0.2 s must not move the runner at all, so it has fully stopped rather than
        // slowing.
        Assert.Equal(l_Stopped, l_User.transform.position);

        Do("touch 540 800", "drag 840 800", "wait 1");
        Vector3 l_Right = l_User.transform.position - l_Stopped;
        // Screen x 540 to 840 is a swipe right, which must move along world -z by over 30 with x
        // drift under half of it.
        Assert.True(l_Right.z < -30 && Mathf.Abs(l_Right.x) < -l_Right.z / 2, "swipe right moved " + l_Right);
    }

    [Fact]
    public void PhysicTurnsAndMovesTheBodyWithinItsLimits()
    {
        Start();
        Player l_User = PlayerManager.Instance.GetPlayers().Single(x => x.PlayerType == PlayerType.Human);
        PhysicBody l_Body = l_User.m_MoveSystem.m_PhysicBody;
        Transform l_Transform = l_User.transform;
        l_Transform.rotation = Quaternion.identity;
        // The largest turn, in degrees, one Rotate call may make this frame.
        float l_Step = l_Body.AngularSpeed * Time.deltaTime;

        // Turns toward the desired direction by at most one angular step, the rest of the way once close.
        l_Body.DesiredDirection = Vector3.right;
        Physic.Rotate(l_Body);
        // Facing +z, a target 90 degrees away turns by only one step, compared to two decimals.
        Assert.Equal(l_Step, l_Transform.eulerAngles.y, 2);
        l_Body.DesiredDirection = Quaternion.Euler(0, l_Step + 1, 0) * Vector3.forward;
        Physic.Rotate(l_Body);
        // A target one degree past the current yaw is within a step, so Rotate reaches it exactly.
        Assert.Equal(l_Step + 1, l_Transform.eulerAngles.y, 2);
        l_Body.RotationActive = false;
        l_Body.DesiredDirection = Vector3.back;
        // With RotationActive off, even a reversed target leaves the yaw unchanged.
        Physic.Rotate(l_Body);
        Assert.Equal(l_Step + 1, l_Transform.eulerAngles.y, 2);

        // Speeds up with Acceleration, slows down with Deceleration, and moves along its facing.
        l_Transform.rotation = Quaternion.identity;
        l_Body.MovementActive = true;
        l_Body.Acceleration = 600;
        l_Body.DesiredSpeed = 100;
        l_Body.Speed = 0;
        Vector3 l_Start = l_Transform.position;
        Physic.Move(l_Body);
        // From rest, Speed rises by 600 × deltaTime and the body moves forward by the new speed ×
        // deltaTime; at deltaTime 0.02 that is speed 12 and 0.24 units.
        Assert.Equal(600 * Time.deltaTime, l_Body.Speed, 3);
        Assert.Equal(l_Start + Vector3.forward * l_Body.Speed * Time.deltaTime, l_Transform.position);
        l_Body.Speed = 100;
        l_Body.DesiredSpeed = 0;
        Physic.Move(l_Body);
        // With desired speed 0, Speed falls from 100 by Deceleration × deltaTime.
        Assert.Equal(100 - l_Body.Deceleration * Time.deltaTime, l_Body.Speed, 3);
        l_Body.MovementActive = false;
        Vector3 l_Stopped = l_Transform.position;
        Physic.Move(l_Body);
        Assert.Equal(l_Stopped, l_Transform.position);
    }
}
