/*
 * Concrete GuiManager closing GuiManagerBase over itself; adds no members.
 */
using UnityEngine;

public class GuiManager : GuiManagerBase<GuiManager>
{
}
