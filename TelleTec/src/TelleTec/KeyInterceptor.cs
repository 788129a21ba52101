/*
 * Detects a key chord by polling. Each TryIntercept call reads the watched keys, State objects
 * report each down or up change to StateChanged, and StateChanged adds it to a running log. When
 * the log contains the target sequence, Intercepted is posted to the context captured at
 * construction. The caller must keep calling TryIntercept, because nothing else updates the key
 * states.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace TelleTec
{
    public class KeyInterceptor
    {
        /// <summary>
        /// Set of key states for interception
        /// </summary>
        private State[] _States;

        /// <summary>
        /// Current sequences
        /// </summary>
        private StringBuilder _SequenceInterceptor;


        #region Event Intercepted

        /// <summary>
        /// Raises when interceptor accept the sequence.
        /// </summary>
        public event EventHandler Intercepted;

        #endregion

        private AsyncOperation _AsyncOperation;

        /// <summary>
        /// Keys are given in the order they must go down: codes 17 and 65 give the target
        /// "17D;65D;".
        /// </summary>
        public KeyInterceptor(params int[] vkarr)
        {
            int len = vkarr.Length;

            if (len == 0)
                throw new ArgumentOutOfRangeException();

            // Captures the current SynchronizationContext, so handlers run on the creating thread
            // when it has one; otherwise they run on the thread pool.
            _AsyncOperation = AsyncOperationManager.CreateOperation(null);

            StringBuilder seqnc = new StringBuilder();

            _States = new State[len];

            for (int i = 0; i < len; i++)
            {
                int vk = vkarr[i];

                State item = new State(vk, StateChanged);

                _States[i] = item;

                seqnc.Append(item.Vk);
                seqnc.Append("D;");
            }

            _Sequence = seqnc.ToString();
            _SequenceInterceptor = new StringBuilder();
        }

        private void StateChanged(State state)
        {
            _SequenceInterceptor.Append(state.Vk);

            if (state.Pressed)
                _SequenceInterceptor.Append("D");
            else
                _SequenceInterceptor.Append("U");

            _SequenceInterceptor.Append(";");

            // Uses Contains, so earlier entries in the log don't block a match, but order does
            // matter: "17D;65D;" matches and "65D;17D;" doesn't.
            bool sequenceCompleted = _SequenceInterceptor.ToString().Contains(_Sequence);

            Trace.WriteLine(
                (sequenceCompleted ? ">>>>>>>>>>>>>>> " : "")
                + sequenceCompleted
                + " \"" + _Sequence + " | " + _SequenceInterceptor + "\""
                );

            if (sequenceCompleted)
            {
                // Emptying the log stops the same chord from firing again on the key-up changes
                // that follow.
                _SequenceInterceptor.Length = 0;
                OnIntercepted(EventArgs.Empty);
            }
        }

        protected void OnIntercepted(EventArgs e)
        {
            SendOrPostCallback callback = delegate(object state)
            {
                EventHandler handlerIntercepted = Intercepted;
                if (handlerIntercepted != null)
                {
                    handlerIntercepted(this, (EventArgs)state);
                }
            };
            this._AsyncOperation.Post(callback, e);
        }

        #region Sequence

        private string _Sequence;

        /// <summary>
        /// Sequence sets the required sequence of codes, formatted as 'Vk[U|D];'.
        /// So _State key D and U will invoke an event Interceptor event, where D - Down, U - Up.
        /// </summary>
        public string Sequence
        {
            get { return _Sequence; }
            // The format isn't checked; the value must use the same "VkD;" and "VkU;" tokens that
            // StateChanged writes, or it never matches.
            set
            {
                _Sequence = value;
            }
        }

        #endregion

        [DllImport("user32.dll")]
        internal static extern short GetAsyncKeyState(int vkey);

        public void TryIntercept()
        {
            bool anyPressed = false;

            for (int i = 0; i < _States.Length; i++)
            {
                State state = _States[i];

                bool pressed = GetAsyncKeyState(state.Vk) != 0;

                state.Pressed = pressed;

                if (pressed)
                    anyPressed = true;
            }


            // Once every watched key is up, the log is emptied, so the whole chord has to be held
            // down together.
            if (!anyPressed && _SequenceInterceptor.Length > 0)
            {
                _SequenceInterceptor.Length = 0;
                Trace.WriteLine(">>>>>>>>>>>>>> EMPTY");
            }
        }

        private class State
        {
            public readonly int Vk;

            private bool _Pressed;
            public bool Pressed
            {
                get { return _Pressed; }
                set
                {
                    // Returning early here means the callback only sees real transitions.
                    if (_Pressed == value)
                        return;

                    _Pressed = value;

                    if (_Callback != null)
                        _Callback(this);
                }
            }

            private StateChangedInvoker _Callback;

            public State(int vk, StateChangedInvoker callback)
            {
                Vk = vk;
                _Pressed = false;
                _Callback = callback;
            }


            public override string ToString()
            {
                return "Vk=" + Vk + ", Pressed=" + Pressed;
            }

            public State Clone()
            {
                // The clone has no callback, so setting its Pressed doesn't reach StateChanged.
                State state = new State(Vk, null);

                state.Pressed = Pressed;

                return state;
            }
        }

        private delegate void StateChangedInvoker(State state);
    }
}
