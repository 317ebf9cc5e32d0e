namespace torneTec.HostCoreServer.HWSystem.Plugin
{
    /// <summary>
    /// The file type of the xml file construction.
    /// </summary>
    /// <remarks>
    /// <example>
    /// Sample: Configuration able and In-Out-Circuit able parameters
    /// <code lang="XML">
    ///  <!-- Update from #### -->
    ///  <nodes>
    ///      <identifier value="ConfigurationDescription" />
    ///      <valueNames>
    ///          <valueName>Setting that reflects in the data model.</valueName>
    ///          <valueName>Setting that doesn't reflect in the data model.</valueName>
    ///      </valueNames>
    ///      <filetype>1</filetype>
    ///      <!-- This will send configuration later to torneTec's In-Out-Circuit fcn -->
    ///  </nodes>
    ///  <!-- End of Update from #### -->
    /// </code>
    /// </example>
    /// </remarks>
    /// <image html="WorkingConfigParameterExample.png" />
    public enum FileType
    {
        /// <summary>
        /// A value for parameters which are (not) visible in Configuration-Setup and
        /// which have values that are readable from structure representation 
        /// or which are writable into hardware.
        /// </summary>
        Configuration,
        /// <summary>
        /// A value for parameters which are visible in In-Out-Circuit-Setup-Measurement.
        /// Those parameters are providing monitoring data and do per se not provide 
        /// value into structure representation.
        /// </summary>
        InOutCircuit
    }
}
