// Stand-in for HutongGames.PlayMaker.FsmVariables and its variable types (PlayMaker): named
// variables of an FSM or of the globals. The FSM graphs are editor assets and are not written, so
// the host declares the variables a scene's FSMs hold; Find* return null for an undeclared name.
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public abstract class NamedVariable
    {
        public string Name;

        protected NamedVariable(string name)
        {
            Name = name;
        }

        public abstract object RawValue { get; set; }
    }

    // A variable holding one value of type T.
    public abstract class FsmVariable<T> : NamedVariable
    {
        public T Value;

        protected FsmVariable(string name, T value) : base(name)
        {
            Value = value;
        }

        public override object RawValue
        {
            get { return Value; }
            set { Value = (T)value; }
        }
    }

    public class FsmBool : FsmVariable<bool>
    {
        public FsmBool(string name) : base(name, false)
        {
        }
    }

    public class FsmInt : FsmVariable<int>
    {
        public FsmInt(string name) : base(name, 0)
        {
        }
    }

    public class FsmString : FsmVariable<string>
    {
        public FsmString(string name) : base(name, "")
        {
        }
    }

    public class FsmVector3 : FsmVariable<Vector3>
    {
        public FsmVector3(string name) : base(name, Vector3.zero)
        {
        }
    }

    public class FsmVariables
    {
        // A list rather than a dictionary, so a field-by-field copy of an FSM copies it plainly.
        List<NamedVariable> variables = new List<NamedVariable>();

        /// <summary>
        /// Host only: declares a variable, replacing one of the same name. Returns it.
        /// </summary>
        public T Declare<T>(T variable) where T : NamedVariable
        {
            variables.RemoveAll(v => v.Name == variable.Name);
            variables.Add(variable);
            return variable;
        }

        public NamedVariable FindVariable(string name)
        {
            return variables.Find(v => v.Name == name);
        }

        public FsmBool FindFsmBool(string name)
        {
            return FindVariable(name) as FsmBool;
        }

        public FsmInt FindFsmInt(string name)
        {
            return FindVariable(name) as FsmInt;
        }

        public FsmString FindFsmString(string name)
        {
            return FindVariable(name) as FsmString;
        }

        public FsmVector3 FindFsmVector3(string name)
        {
            return FindVariable(name) as FsmVector3;
        }
    }
}
