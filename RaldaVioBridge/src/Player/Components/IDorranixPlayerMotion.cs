/*
 * Controls the player rig's motion: teleporting to a point with an optional done callback, speeds,
 * gravity, jump, teleportation, collisions, flying and gliding.
 */
using System;
using UnityEngine;

namespace RaldaVio.Bridge.Player.Components
{
    public interface IDorranixPlayerMotion
    {
        // Instantly changing location of player rig
        void DoTeleportToPoint(Vector3 position, Vector3 rotation, Action done = null);

        // Movement Features
        void SetMovementSpeed(float nonXRSpeed, float locomotionSpeed, float nonXRSprintSpeed);
        void SetGlideSpeed(float speed);

        /// <summary>
        /// Gravity and jump take separate values for non-XR and XR players, and the first argument
        /// is the non-XR one.
        /// </summary>
        void SetGravity(float nonXRGravity, float XRGravity);
        void SetJump(float nonXRJump, float XRJump);

        void SetTeleportation(float distance, float cooldown, Gradient rayGradient);
        void SetTeleportationDisableState(bool isDisabled);
        void SetCollisionDisableState(bool isDisabled);

        // Movement special Features
        void SetFlyModeDisableState(bool isDisabled);
        void SetGlideDisableState(bool isDisabled);
    }
}
