/*
 * Carries one LegacyUIManipulationDelta as an event object.
 */
using UnityEngine;

namespace Briletro
{
    public class LegacyUIManipulatorEvent
    {
        public LegacyUIManipulationDelta delta;
    }
}
