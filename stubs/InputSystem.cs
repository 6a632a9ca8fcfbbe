// Stand-in for Unity's Input System package: action maps and actions that the host performs.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public class InputActionAsset
    {
        private List<InputActionMap> maps = new List<InputActionMap>();

        public InputActionMap AddActionMap(string name)
        {
            InputActionMap map = new InputActionMap(name);
            maps.Add(map);
            return map;
        }

        public InputActionMap FindActionMap(string nameOrId)
        {
            // This matches the exact name only; Unity's FindActionMap also accepts an id and
            // ignores case in names.
            return maps.Find(map => map.name == nameOrId);
        }
    }

    public class InputActionMap
    {
        public string name { get; }
        private List<InputAction> actions = new List<InputAction>();

        public InputActionMap(string name)
        {
            this.name = name;
        }

        public InputAction AddAction(string name)
        {
            InputAction action = new InputAction(name);
            actions.Add(action);
            return action;
        }

        public InputAction FindAction(string nameOrId)
        {
            // Exact name only here as well, unlike Unity's lookup, which takes a name or an id and
            // ignores case.
            return actions.Find(action => action.name == nameOrId);
        }
    }

    /// <summary>
    /// A disabled action ignores input and reads as default.
    /// </summary>
    public class InputAction
    {
        public string name { get; }
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;
        private bool enabled;
        private object value;

        public InputAction(string name)
        {
            this.name = name;
        }

        public struct CallbackContext
        {
            internal object value;

            public T ReadValue<T>() where T : struct
            {
                return value is T read ? read : default;
            }
        }

        public T ReadValue<T>() where T : struct
        {
            return enabled && value is T read ? read : default;
        }

        public void Enable()
        {
            enabled = true;
        }

        public void Disable()
        {
            enabled = false;
        }

        /// <summary>
        /// For the host: the control is actuated with value, which the action holds until Cancel.
        /// </summary>
        public void Perform(object value)
        {
            if (enabled)
            {
                this.value = value;
                performed?.Invoke(new CallbackContext { value = value });
            }
        }

        public void Cancel()
        {
            if (enabled)
            {
                value = null;
                canceled?.Invoke(new CallbackContext());
            }
        }
    }
}
