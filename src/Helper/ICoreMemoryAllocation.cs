using System;
using torneTec.HostCoreServer.HWSystem;

namespace torneTec.HostCoreServer.HWSystem.Plugin
{
    /// <summary>
    /// Provides information about a memory location and the requested buffer length.
    /// </summary>
    /// @since Version 2.2
	public interface ICoreMemoryAllocation : IConsistentValue
    {
        /// <summary>
        /// Represents the position information that is necessary for copying value information to the hardware buffer.
        /// </summary>
        RapidProMemoryBlockLocation Location { get; set; }
        /// <summary>
        /// Length requested for copying value information to the hardware buffer.
        /// </summary>
        uint CellBatch { get; set; }
        /// <summary>
        /// Duplicates the memory allocation including location and cell batch.
        /// </summary>
        /// <returns>Returns a copy of the current memory allocation information.</returns>
        ICoreMemoryAllocation Duplicate();
        /// <summary>
        /// Duplicates the memory allocation including location and cell batch but uses the location information from a higher hierarchy, if neccessary, 
        /// i.e. an IConsistentNode that aggregates the values that have such an parameter.
        /// </summary>
		/// <param name="relativePlacement">
		/// Location of the memory changed relative to the current one. Mainly negative values possible, because the current primitive element is 
		/// the last one in its branch of the hierarchy and the aggregators only have smaller locations.
		/// </param>
        /// <returns>Returns a copy of the current memory allocation information with changed locatin info by relativePlacement.</returns>
        ICoreMemoryAllocation Duplicate(int relativePlacement);
        /// <summary>
        /// Copies the necessary information for memory allocation without duplicating memory related information. Therefore the new element 
        /// does not have a location. This function is useful I.e. for obtaining a duplicate cell batch information. 
        ///</summary>
        /// <returns>Returns a copy of the current memory allocation information, but without location information.</returns>
        ICoreMemoryAllocation ShallowCopy();
    }

}
