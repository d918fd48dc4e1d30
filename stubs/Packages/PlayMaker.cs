// Plain stand-in for PlayMaker's FSM component. The graphs are scene assets and do not exist here:
// SendEvent records what the FSM was told, variables keep their values per name, and the host sets
// ActiveStateName and does what a graph would do.
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public class NamedVariable { public string Name; }
    public class FsmBool : NamedVariable { public bool Value; }
    public class FsmFloat : NamedVariable { public float Value; }
    public class FsmVector3 : NamedVariable { public Vector3 Value; }
    public class FsmGameObject : NamedVariable { public GameObject Value; }

    /// <summary>One variable per name and type, made on first use; its Value persists.</summary>
    public class FsmVariables
    {
        readonly Dictionary<(string, System.Type), NamedVariable> vars = new Dictionary<(string, System.Type), NamedVariable>();
        T Get<T>(string name) where T : NamedVariable, new()
        {
            if (!vars.TryGetValue((name, typeof(T)), out var v)) vars[(name, typeof(T))] = v = new T { Name = name };
            return (T)v;
        }
        public FsmBool FindFsmBool(string name) => Get<FsmBool>(name);
        public FsmFloat FindFsmFloat(string name) => Get<FsmFloat>(name);
        public FsmGameObject FindFsmGameObject(string name) => Get<FsmGameObject>(name);
        public FsmFloat GetFsmFloat(string name) => Get<FsmFloat>(name);
        public FsmVector3 GetFsmVector3(string name) => Get<FsmVector3>(name);
    }
}

public class PlayMakerFSM : MonoBehaviour
{
    readonly HutongGames.PlayMaker.FsmVariables variables = new HutongGames.PlayMaker.FsmVariables();
    public HutongGames.PlayMaker.FsmVariables FsmVariables => variables;
    /// <summary>Set by the host, as the missing graph would be.</summary>
    public string ActiveStateName = "";
    /// <summary>(host) Every event sent to this FSM, in order.</summary>
    public readonly List<string> events = new List<string>();
    public void SendEvent(string eventName) => events.Add(eventName);
}
