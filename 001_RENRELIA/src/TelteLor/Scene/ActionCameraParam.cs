/*
 * Plain holder for an action camera's position, target and effect object.
 */
using System;
using TelteLor.MiniJSON;

namespace TelteLor.Scene
{
    public class ActionCameraParam
    {
        public string camera_pos;
        public string camera_target;
        public UnityEngine.Object effect_action_camera;
    }
}
