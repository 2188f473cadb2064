/*
 * Concrete Settings closing SettingsBase over itself; adds no members.
 */
using UnityEngine;

public class Settings : SettingsBase<Settings>
{
}
