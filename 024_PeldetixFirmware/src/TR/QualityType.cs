/*
 * Quality grades Good, Fair and Poor, plus None.
 */
namespace Peldetix.Firmware.TR { 
	public enum QualityType { Good, Fair, Poor, None } 
}
