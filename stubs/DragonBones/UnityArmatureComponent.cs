// Stand-in for DragonBones' Unity runtime: UnityFactory, UnityArmatureComponent, its animation player, EventObject, WorldClock, UnitySlot.
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    /// <summary>Listener signature of AddEventListener; method groups written for ListenerDelegate&lt;EventObject&gt; convert to it.</summary>
    public delegate void ArmatureEventListener(string type, EventObject eventObject);

    public class EventObject
    {
        public const string COMPLETE = "complete";
        public string type;
        public UnityArmatureComponent armature;
        /// <summary>The animation that raised the event.</summary>
        public string animationName;
    }

    /// <summary>A clock that counts passed time (the game's IAnimatable names it).</summary>
    public class WorldClock
    {
        public float time;
        public float timeScale = 1f;
        public void AdvanceTime(float passedTime) { time += passedTime * timeScale; }
    }

    /// <summary>A slot of an armature; here it holds no display.</summary>
    public class UnitySlot { }

    public class UnityFactory
    {
        public static readonly UnityFactory factory = new UnityFactory();

        /// <summary>
        /// Puts the armature on gameObject (reusing the component already there, as DragonBones does) or on a new
        /// object named after the armature. No art exists: the armature only plays named animations on a timer.
        /// </summary>
        public UnityArmatureComponent BuildArmatureComponent(string armatureName, string dragonBonesName = "", string skinName = "",
            string textureAtlasName = "", GameObject gameObject = null, bool isUGUI = false)
        {
            if (gameObject == null) gameObject = new GameObject(armatureName);
            var component = gameObject.GetComponent<UnityArmatureComponent>();
            if (component == null) component = gameObject.AddComponent<UnityArmatureComponent>();
            component.armatureName = armatureName;
            component.animation.Reset();
            return component;
        }
    }

    public class UnityArmatureComponent : MonoBehaviour
    {
        public string armatureName;
        readonly Dictionary<string, List<ArmatureEventListener>> listeners = new Dictionary<string, List<ArmatureEventListener>>();
        AnimationPlayer player;

        /// <summary>The armature's animation player (DragonBones' Animation).</summary>
        public AnimationPlayer animation => player ?? (player = new AnimationPlayer(this));

        public void AddEventListener(string type, ArmatureEventListener listener)
        {
            if (!listeners.TryGetValue(type, out var list)) listeners[type] = list = new List<ArmatureEventListener>();
            if (!list.Contains(listener)) list.Add(listener);
        }

        public void RemoveEventListener(string type, ArmatureEventListener listener)
        {
            if (listeners.TryGetValue(type, out var list)) list.Remove(listener);
        }

        internal void DispatchEvent(string type, string animationName)
        {
            if (!listeners.TryGetValue(type, out var list)) return;
            var e = new EventObject { type = type, armature = this, animationName = animationName };
            foreach (var listener in list.ToArray()) listener(type, e);
        }

        private void Update()
        {
            animation.AdvanceTime(Time.deltaTime);
        }
    }

    /// <summary>
    /// Plays animations by name. No animation data exists, so each play time lasts SecondsPerPlay seconds of scaled
    /// game time; after the last one the armature raises EventObject.COMPLETE. playTimes 0 loops forever.
    /// </summary>
    public class AnimationPlayer
    {
        public const float SecondsPerPlay = 1f;
        readonly UnityArmatureComponent armature;
        float elapsed;
        int playTimes;

        internal AnimationPlayer(UnityArmatureComponent armature) { this.armature = armature; }

        public string lastAnimationName { get; private set; }
        public bool isPlaying { get; private set; }
        public bool isCompleted { get; private set; }

        /// <summary>playTimes: 0 loops forever, below 0 means the data's default (taken as once).</summary>
        public void Play(string animationName = null, int playTimes = -1)
        {
            if (animationName != null) lastAnimationName = animationName;
            this.playTimes = playTimes < 0 ? 1 : playTimes;
            elapsed = 0;
            isPlaying = true;
            isCompleted = false;
        }

        internal void Reset() { isPlaying = false; isCompleted = false; elapsed = 0; }

        internal void AdvanceTime(float passedTime)
        {
            if (!isPlaying || playTimes == 0) return;
            elapsed += passedTime;
            if (elapsed < playTimes * SecondsPerPlay) return;
            isPlaying = false;
            isCompleted = true;
            armature.DispatchEvent(EventObject.COMPLETE, lastAnimationName);
        }
    }
}
