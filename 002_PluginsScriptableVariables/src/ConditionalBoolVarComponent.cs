/*
 * Copies the requirement-met flag into Value before the base handler runs.
 */
namespace Plugins.ScriptableVariables
{
	public class ConditionalBoolVarComponent : ConditionalBoolVarComponent<bool, BoolVar>
	{
		protected override void OnRequirementMetChanged(bool requirementMet)
		{
			Value = requirementMet;
			
			base.OnRequirementMetChanged(requirementMet);
		}
	}
}
