// Stand-in for PlayMaker (PlayMakerFSM and its HutongGames.PlayMaker machine and variables). The
// machines' state graphs and declared variables lived in the missing prefabs, so a machine here keeps
// its variables by name (a variable is declared on first use), takes events by name while it runs,
// and goes to the state that each event names, which it records as its active state. An event sent
// before the machine's Start starts it there and is kept: Start does not set it back. A layout line gives a variable
// the value the prefab declared: "PATH PlayMakerFSM.variables NAME=VALUE ...".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using HutongGames.PlayMaker;

public class PlayMakerFSM : MonoBehaviour
{
	[System.NonSerialized] Fsm mFsm;
	// The variables' declared values, "NAME=VALUE" each, separated by spaces.
	public string variables;

	public Fsm Fsm
	{
		get
		{
			if (mFsm == null) mFsm = new Fsm();
			mFsm.Variables.Declared = variables;
			return mFsm;
		}
	}

	public FsmVariables FsmVariables { get { return Fsm.Variables; } }

	public string ActiveStateName { get { return Fsm.ActiveStateName; } }

	void Start()
	{
		if (!Fsm.Started) Fsm.Start();
	}

	public void SendEvent(string eventName)
	{
		Fsm.Event(eventName);
	}
}

namespace HutongGames.PlayMaker
{
	public class Fsm
	{
		FsmVariables mVariables = new FsmVariables();
		bool mStopped;

		public FsmVariables Variables { get { return mVariables; } }

		public string ActiveStateName { get; private set; }

		public bool Started { get; private set; }

		// Enters the start state (again, after Stop).
		public void Start()
		{
			mStopped = false;
			Started = true;
			ActiveStateName = "Start";
		}

		public void Stop()
		{
			mStopped = true;
			ActiveStateName = null;
		}

		// A stopped machine takes no event; one not started yet starts first.
		public void Event(string eventName)
		{
			if (mStopped) return;
			if (!Started) Start();
			ActiveStateName = eventName;
		}

		public FsmBool GetFsmBool(string varName)
		{
			return mVariables.GetFsmBool(varName);
		}
	}

	public abstract class NamedVariable
	{
		public string Name;
	}

	public class FsmBool : NamedVariable
	{
		public bool Value;
	}

	public class FsmInt : NamedVariable
	{
		public int Value;
	}

	public class FsmString : NamedVariable
	{
		public string Value = "";
	}

	public class FsmVector3 : NamedVariable
	{
		public Vector3 Value;
	}

	public class FsmVariables
	{
		Dictionary<string, NamedVariable> mVars = new Dictionary<string, NamedVariable>();
		internal string Declared;

		T Get<T>(string name) where T : NamedVariable, new()
		{
			NamedVariable v;
			if (mVars.TryGetValue(name, out v) && v is T) return (T)v;
			T nv = new T();
			nv.Name = name;
			FieldInfo f = typeof(T).GetField("Value");
			foreach (string d in (Declared ?? "").Split(' '))
				if (d.StartsWith(name + "=")) f.SetValue(nv, Convert.ChangeType(d.Substring(name.Length + 1), f.FieldType, CultureInfo.InvariantCulture));
			mVars[name] = nv;
			return nv;
		}

		public FsmBool GetFsmBool(string name) { return Get<FsmBool>(name); }
		public FsmInt GetFsmInt(string name) { return Get<FsmInt>(name); }
		public FsmString GetFsmString(string name) { return Get<FsmString>(name); }
		public FsmVector3 GetFsmVector3(string name) { return Get<FsmVector3>(name); }
		public FsmBool FindFsmBool(string name) { return Get<FsmBool>(name); }
		public FsmInt FindFsmInt(string name) { return Get<FsmInt>(name); }
		public FsmString FindFsmString(string name) { return Get<FsmString>(name); }
	}
}
