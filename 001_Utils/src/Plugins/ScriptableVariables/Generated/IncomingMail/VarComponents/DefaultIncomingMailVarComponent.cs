/*
 * Closes DefaultVarComponent over Mail.ScriptableObjects.IncomingMail and IncomingMailVar, adding
 * nothing.
 */
using UnityEngine;

namespace Plugins.ScriptableVariables.Generated.IncomingMail.VarComponents
{
    public class DefaultIncomingMailVarComponent : DefaultVarComponent<Mail.ScriptableObjects.IncomingMail, IncomingMailVar>
    {
    }
}
