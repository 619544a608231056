/*
 * Takes a Context through IsInsideTriggerInit, then answers trigger queries by trigger name.
 */
using UnityEngine;
using MojoSharp.Context;

public interface IIsInsideTriggerHelper
{
    void IsInsideTriggerInit(Context context);
    bool IsInsideTrigger(string triggerName, string palletName = "");
}
