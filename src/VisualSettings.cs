/*
 * Concrete VisualSettings closing VisualSettingsBase over itself; adds no members.
 */
using UnityEngine;

public class VisualSettings : VisualSettingsBase<VisualSettings>
{
}
