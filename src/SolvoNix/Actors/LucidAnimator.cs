/*
 * Wraps the actor's Unity Animator so that gameplay code can drive animation from lists of
 * AnimatorParameter entries set up in the editor. Awake finds the Animator on this GameObject or
 * on a child, and switches the component off when there is none. ProcessAnimatorParameterList
 * applies each entry marked Certain, then one randomly picked entry from the rest. Each entry goes
 * through SetAnimationParameter, which calls Play or a typed setter depending on the entry's
 * parameter type. The remaining getters and setters pass straight through to the Animator, by name
 * or by hashed id.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SolvoNix.Actors
{
    public class LucidAnimator : MonoBehaviour
    {
        /// <summary>
        /// Layer 0 is the Animator's base layer; it is the default layer for Play and for the state
        /// queries below.
        /// </summary>
        private const int BASELAYERINDEX = 0;
        /// <summary>
        /// Hashed once per instance; callers read it through moveSpeedHash and use the int
        /// overloads, so the string is not rehashed on every call.
        /// </summary>
        private readonly int _moveSpeedHash = Animator.StringToHash("moveSpeed");

        // Serialized ////////////////////////////////////////////////////////////////////////////
        [HideInInspector]
        public List<AnimatorParameter> idleTriggers = new List<AnimatorParameter>();

        [HideInInspector]
        public List<AnimatorParameter> roamTriggers = new List<AnimatorParameter>();

        [HideInInspector]
        public List<AnimatorParameter> chaseTriggers = new List<AnimatorParameter>();

        /// <summary>
        /// Holds a 0..1 value that a caller can pass as blendValue. For State entries,
        /// Animator.Play treats that value as a normalized start time.
        /// </summary>
        [HideInInspector]
        [Range(0, 1)]
        public float tauntAnimBlendValue = 0.03f;
        [HideInInspector]
        public List<AnimatorParameter> tauntTriggers = new List<AnimatorParameter>();

        [HideInInspector]
        [Range(0, 1)]
        public float hitAnimBlendValue = 0.03f;
        [HideInInspector]
        public List<AnimatorParameter> hitFrontTriggers = new List<AnimatorParameter>();


        [HideInInspector]
        [Range(0, 1)]
        public float blockAnimBlendValue = 0.02f;
        [HideInInspector]
        public List<AnimatorParameter> blockTriggers = new List<AnimatorParameter>();

        [HideInInspector]
        [Range(0, 1)]
        public float stunAnimBlendValue = 0.02f;
        [HideInInspector]
        public List<AnimatorParameter> stunTriggers = new List<AnimatorParameter>();

        [HideInInspector]
        [Range(0, 1)]
        public float dieAnimBlendValue = 0.02f;
        [HideInInspector]
        public List<AnimatorParameter> deathTriggers = new List<AnimatorParameter>();
        // End Serialized //////////////////////////////////////////////////////////////////////////

        private LucidActor actor;
        private string baseLayerName;

        /// <summary>
        /// Set in Awake. It is null only when neither this object nor any child has an Animator,
        /// and in that case the component is disabled.
        /// </summary>
        public Animator animator { get; protected set; }

        public CharacterController characterController { get; protected set; }

        public int moveSpeedHash
        {
            get { return _moveSpeedHash; }
        }

        // BUILT-INS ////////////////////////////////////////////////////////////////////////////////

        void Awake()
        {
            // GetLocalAnimator assigns the property itself and also returns it. It looks on this
            // GameObject before it looks at children.
            animator = GetLocalAnimator();

            if (!animator)
            {
                // With no Animator, Awake stops here, so actor and baseLayerName stay unset.
                enabled = false;
                return;
            }

            actor = GetComponent<LucidActor>();
            // Caches the name of layer 0 for the life of the component.
            baseLayerName = animator.GetLayerName(BASELAYERINDEX);
        }

        void Start()
        {
        }

        void OnDestroy()
        {
            // Cancels coroutines and Invoke calls scheduled on this behaviour before it goes away.
            StopAllCoroutines();
            CancelInvoke();
        }

        /// <summary>
        /// Fires the Animator trigger spawnReset. Does nothing when Awake found no Animator.
        /// </summary>
        public void Reset()
        {
            if (!animator)
                return;

            animator.SetTrigger("spawnReset");
        }

        // Method implementations ///////////////////////////////////////////////////////////////////

        private Animator GetLocalAnimator()
        {
            animator = GetComponent<Animator>();
            if (!animator)
                animator = GetComponentInChildren<Animator>();

            return animator;
        }

        /// <summary>
        /// Applies the Certain entries at once, in list order, then picks one of the remaining
        /// entries with equal chance. Example: [A Certain, B, C] applies A, then B or C at 50%
        /// each. An empty list does nothing.
        /// </summary>
        public void ProcessAnimatorParameterList(List<AnimatorParameter> list, float blendValue = 0.335f)
        {
            if (list.Count == 0)
                return;

            List<AnimatorParameter> failoverTriggers = new List<AnimatorParameter>();
            // Enumerates an array copy, so changes to the list during the calls do not break the
            // loop.
            foreach (AnimatorParameter trigger in list.ToArray())
            {
                if (trigger.triggerOdds == AnimatorParameter.TriggerOdds.Certain)
                {
                    SetAnimationParameter(trigger, blendValue);
                    continue;
                }
                failoverTriggers.Add(trigger);
            }
            if (failoverTriggers.Count > 0)
            {
                // Certain triggers exhausted, now attempt the the odds list.
                SetAnimationParameter(failoverTriggers[UnityEngine.Random.Range(0, failoverTriggers.Count)], blendValue);
            }
        }

        /// <summary>
        /// Applies one entry according to its parameter type. The range types draw a fresh random
        /// value on every call. layer and blendValue only matter for State entries.
        /// </summary>
        public void SetAnimationParameter(AnimatorParameter parameterTrigger, float blendValue = 0.03f, int layer = BASELAYERINDEX)
        {
            switch (parameterTrigger.parameterType)
            {
                case AnimatorParameter.ParameterTypes.State:
                    // Play's third argument is the normalized start time, so a blendValue of 0.03
                    // starts the state 3% of the way into its clip.
                    animator.Play(parameterTrigger.parameterName, layer, blendValue);
                    break;

                case AnimatorParameter.ParameterTypes.Trigger:
                    SetTrigger(parameterTrigger.parameterName);
                    break;

                case AnimatorParameter.ParameterTypes.Bool:
                    SetBool(parameterTrigger.parameterName, parameterTrigger.boolValue);
                    break;

                case AnimatorParameter.ParameterTypes.Float:
                    SetFloat(parameterTrigger.parameterName, parameterTrigger.floatValue);
                    break;

                case AnimatorParameter.ParameterTypes.FloatRange:
                    // The float overload of Random.Range includes both ends: min 0.5 and max 1.5
                    // can write any value in [0.5, 1.5].
                    SetFloat(parameterTrigger.parameterName, UnityEngine.Random.Range(parameterTrigger.floatRange.min, parameterTrigger.floatRange.max));
                    break;

                case AnimatorParameter.ParameterTypes.Int:
                    SetInteger(parameterTrigger.parameterName, parameterTrigger.intValue);
                    break;

                case AnimatorParameter.ParameterTypes.IntRange:
                    // The int overload of Random.Range excludes max: min 0 and max 3 yield only 0,
                    // 1 or 2.
                    SetInteger(parameterTrigger.parameterName, UnityEngine.Random.Range(parameterTrigger.intRange.min, parameterTrigger.intRange.max));
                    break;
            }
        }

        /// <summary>
        /// Checks the state currently playing on the layer. During a transition, this is the source
        /// state.
        /// </summary>
        public bool IsCurrentStateTag(string tag, int layerIndex = BASELAYERINDEX)
        {
            return animator.GetCurrentAnimatorStateInfo(layerIndex).IsTag(tag);
        }

        public bool IsCurrentStateName(string name, int layerIndex = BASELAYERINDEX)
        {
            return animator.GetCurrentAnimatorStateInfo(layerIndex).IsName(name);
        }

        /// <summary>
        /// The int overloads here and below take ids from Animator.StringToHash, such as
        /// moveSpeedHash.
        /// </summary>
        public bool GetBool(int id)
        {
            return animator.GetBool(id);
        }
        public bool GetBool(string name)
        {
            return animator.GetBool(name);
        }
        public void SetBool(int id, bool value)
        {
            animator.SetBool(id, value);
        }
        public void SetBool(string name, bool value)
        {
            animator.SetBool(name, value);
        }

        public float GetFloat(int id)
        {
            return animator.GetFloat(id);
        }
        public float GetFloat(string name)
        {
            return animator.GetFloat(name);
        }
        public void SetFloat(int id, float value)
        {
            animator.SetFloat(id, value);
        }
        public void SetFloat(string name, float value)
        {
            animator.SetFloat(name, value);
        }
        /// <summary>
        /// The damped overload moves the parameter toward value over dampTime. It only converges if
        /// it is called every frame with that frame's deltaTime.
        /// </summary>
        public void SetFloat(int id, float value, float dampTime, float deltaTime)
        {
            animator.SetFloat(id, value, dampTime, deltaTime);
        }
        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            animator.SetFloat(name, value, dampTime, deltaTime);
        }
        /// <summary>
        /// Reads the int parameter and returns it widened to float.
        /// </summary>
        public float GetInteger(int id)
        {
            return animator.GetInteger(id);
        }
        public float GetInteger(string name)
        {
            return animator.GetInteger(name);
        }
        public void SetInteger(int id, int value)
        {
            animator.SetInteger(id, value);
        }
        public void SetInteger(string name, int value)
        {
            animator.SetInteger(name, value);
        }

        public void SetTrigger(int id)
        {
            animator.SetTrigger(id);
        }
        public void SetTrigger(string name)
        {
            animator.SetTrigger(name);
        }
    }
}
