/*
 * Extends Location with a list of operations that fire on entering and leaving: activation runs
 * EnterLocation operations, deactivation runs LeaveLocation ones, and operations flagged once are
 * dropped after their first run.
 */
using System.Collections.Generic;
using System.Linq;
using EscapeEngine.Minigame;
using UnityEngine;

namespace EscapeEngine
{
    public class GameLocation : Location
    {
        [SerializeField]
        private List<LocationOperation> operationsList = new List<LocationOperation>();

        /// <summary>
        /// Returns a copy, so callers cannot change the list.
        /// </summary>
        public LocationOperation[] OperationsList { get { return operationsList.ToArray(); } }

        public override void ActivateLocation()
        {
            IsActive = true;
            ProcessOperations(LocationEvent.EnterLocation);
        }

        public override void DeactivateLocation()
        {
            if (IsPopup)
            {
                // Runs for popups before the active check, so child minigames are deactivated even
                // when the location is already inactive.
                foreach (EscapeEngine.Minigame.Minigame minigame in base.gameObject.GetComponentsInChildren<EscapeEngine.Minigame.Minigame>())
                {
                    minigame.DeactivateLocation();
                }
            }

            // Keeps LeaveLocation operations from running a second time on an already inactive
            // location.
            if (!IsActive)
                return;
            IsActive = false;
            ProcessOperations(LocationEvent.LeaveLocation);
        }



        private void ProcessOperations(LocationEvent locationEvent)
        {
            for (int i = 0; i < operationsList.Count; i++)
            {
                var curOp = operationsList[i];
                if (curOp.LocationEvent == locationEvent)
                {
                    var type = curOp.LocationAction.GetType();
                    if (type == typeof(ExchangePosition))
                    {
                        // ExchangePosition gets no first object and the current selection as the
                        // second, so its own ActionObject1 must be set for it to swap.
                        InvokeGameplayAction(curOp.LocationAction, new object[] { null, this.SelectedObject });
                    }
                    else
                    {
                        InvokeGameplayAction(curOp.LocationAction);
                    }
                }
            }

            // Once-only operations are removed in a second, backward pass, so invocation order and
            // indices stay intact while actions run.
            for (int i = operationsList.Count - 1; i >= 0; i--)
            {
                var curOp = operationsList[i];
                if (curOp.LocationEvent == locationEvent && curOp.IsOnlyOnce)
                {
                    operationsList.RemoveAt(i);
                }
            }
        }
    }
}
