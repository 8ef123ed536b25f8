using System;
using System.Collections.Generic;
using System.Linq;
using PRIREREN.Host;
using UnityEngine;
using Xunit;

namespace PRIREREN.Tests
{
    /// <summary>What the tests that play the board through the host's game share: its rules, waiting for a state, the windows open, the dialogs' texts, no exception.</summary>
    public abstract class HostTest
    {
        /// <summary>
        /// Set by each deriving test; the helpers below all go through it.
        /// </summary>
        protected Game _game;

        protected static BoardRulesManager Rules { get { return GameSingleton.Instance.BoardRulesManager; } }

        /// <summary>Plays frames until the condition holds (at most n).</summary>
        protected void Until(Func<bool> condition, int n)
        {
            // The condition is checked before each frame, so no frame is played if it already
            // holds. The assert re-checks it after at most n frames and prints the game on
            // failure.
            for (int i = 0; i < n && !condition(); i++) _game.Frames(1);
            Assert.True(condition(), _game.Print());
        }

        /// <summary>Whether a window of that class is open on the board.</summary>
        protected static bool Open<T>() where T : PRIRERENWindow
        {
            return UnityEngine.Object.FindObjectOfType(typeof(T)) != null;
        }

        /// <summary>Clicks through the dialog windows (a click shows the whole text, the next one goes on); their texts.</summary>
        protected List<string> Dialogs()
        {
            List<string> texts = new List<string>();
            // The cap of 60 clicks makes a dialog that never closes fail the assert below instead
            // of looping forever.
            for (int i = 0; i < 60 && Open<DialogWindow>(); i++)
            {
                _game.Run("click <InvisibleButton>");
                // Labels are read only after even clicks, which are the ones that show the whole
                // text, so each dialog's text is taken once.
                if (i % 2 == 0) texts.AddRange(_game.Controls.Where(c => c.Kind == "Label" && c.Text.Length > 0).Select(c => c.Text));
            }
            Assert.False(Open<DialogWindow>());
            return texts;
        }

        protected void NoException()
        {
            string exceptions = string.Join("\n", _game.Log.Where(l => l.StartsWith("exception")));
            // The message joins the log's exception lines with Engine.Exceptions.
            Assert.True(exceptions.Length == 0, exceptions + string.Join("\n", Engine.Exceptions));
        }
    }
}
