// Replacement for the path-finding plug-in: the unit facade, its lookup from a collider, and the unit selection.
using System.Collections.Generic;
using Apex.Steering;
using UnityEngine;

namespace Apex.Units
{
    public interface IUnitFacade : IGameObjectComponent
    {
        bool isSelectable { get; }

        void Stop();

        void MoveTo(Vector3 position, bool append);
    }

    public interface IGrouping<T> where T : IUnitFacade
    {
        /// <summary>
        /// Sends every living member of the group to the position.
        /// </summary>
        void MoveTo(Vector3 position, bool append);
    }

    /// <summary>
    /// A unit's facade: orders go on to the SteerableUnitComponent on the same object.
    /// selectionVisual is shown while the unit is selected.
    /// </summary>
    public class UnitComponent : MonoBehaviour, IUnitFacade
    {
        public GameObject selectionVisual;
        public bool isSelectable = true;

        bool IUnitFacade.isSelectable
        {
            get { return isSelectable; }
        }

        public void Stop()
        {
            GetComponent<SteerableUnitComponent>().Stop();
        }

        public void MoveTo(Vector3 position, bool append)
        {
            GetComponent<SteerableUnitComponent>().MoveTo(position, append);
        }
    }

    public static class UnitColliderExtensions
    {
        /// <summary>
        /// The facade of the unit owning the collider, or null. The flag is accepted as the game
        /// passes it; it changes nothing here.
        /// </summary>
        public static IUnitFacade GetUnitFacade(this Collider collider, bool flag)
        {
            UnitComponent unit = collider.GetComponent<UnitComponent>();
            return unit == null ? null : unit;
        }
    }

    /// <summary>
    /// The selected units; selected ones show their selectionVisual, deselected ones hide it.
    /// </summary>
    public class UnitSelection
    {
        private readonly Group group = new Group();

        public IGrouping<IUnitFacade> selected
        {
            get { return group; }
        }

        /// <summary>
        /// Without append only this unit is selected afterwards; with append it is added to the
        /// selection, or taken out when it was in it.
        /// </summary>
        public void ToggleSelected(IUnitFacade unit, bool append)
        {
            UnitComponent u = (UnitComponent)unit;
            group.units.RemoveAll(x => x == null);
            if (!append)
            {
                ShowVisuals(false);
                group.units.Clear();
                group.units.Add(u);
            }
            else if (group.units.Remove(u))
            {
                u.selectionVisual.SetActive(false);
            }
            else
            {
                group.units.Add(u);
            }
            ShowVisuals(true);
        }

        private void ShowVisuals(bool show)
        {
            foreach (UnitComponent u in group.units)
            {
                u.selectionVisual.SetActive(show);
            }
        }

        private class Group : IGrouping<IUnitFacade>
        {
            public readonly List<UnitComponent> units = new List<UnitComponent>();

            public void MoveTo(Vector3 position, bool append)
            {
                foreach (UnitComponent u in units.ToArray())
                {
                    if (u != null && u.gameObject.activeInHierarchy)
                    {
                        u.MoveTo(position, append);
                    }
                }
            }
        }
    }
}
