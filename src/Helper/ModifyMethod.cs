using System.Diagnostics.CodeAnalysis;

namespace torneTec.HostCoreServer.HWSystem.Plugin
{
    /// <summary>
    /// The modifier enables users to change structure representation values or RapidPro values, i.e. in particular for synchronization issues or data consistency issues.
    /// </summary>
    /// <typeparam name="InputType">Value type of the input value.</typeparam>
    /// <typeparam name="OutputType">Value type of the output value.</typeparam>
    /// <param name="input"> Input of the modifier method - constant value.</param>
    /// <param name="output"> Output of the modifier method.</param>
	/// <param name="actualValue">The currently chnaged value, i.e. the one that is currently be modified. The value belonging to currently moved onto output value, i.e. in PackModifier it is the etructure value that is modified and in Pack modifiers output value is the user representation.</param>
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = " The OutputType is not defined yet. I.e. it can be a simple value type or a reference type which has to be manipulated internal.")]
    public delegate void ModifyMethod<InputType, OutputType>(InputType input, ref OutputType output, IConsistentValue actualValue);

}
