/*
 * A plain bag of per-media settings with no constructor, so numbers start at 0, bools at false and
 * strings at null until a caller fills them. Most numeric groups repeat in seven pass-mode
 * variants: 1 pass, 1 pass high density, 2, 4, 8, 8 pass high density and 16 pass.
 */
namespace ColoradoManagedDLL
{
    public class CMediaUse
    {
        public int PrinterVersion;
        /// <summary>
        /// Platen temperatures are doubles, one for each pass mode; a new instance reports 0 for
        /// every mode.
        /// </summary>
        public double PrinterPlatenTemperature_1_pass;
        public double PrinterPlatenTemperature_1_pass_highDensity;
        public double PrinterPlatenTemperature_2_pass;
        public double PrinterPlatenTemperature_4_pass;
        public double PrinterPlatenTemperature_8_pass;
        public double PrinterPlatenTemperature_8_pass_highDensity;
        public double PrinterPlatenTemperature_16_pass;
        /// <summary>
        /// Precure and through-cure powers are ints, split across the same seven pass modes as the
        /// temperatures.
        /// </summary>
        public int PrecurePower_1_pass;
        public int PrecurePower_1_pass_highDensity;
        public int PrecurePower_2_pass;
        public int PrecurePower_4_pass;
        public int PrecurePower_8_pass;
        public int PrecurePower_8_pass_highDensity;
        public int PrecurePower_16_pass;
        public int ThroughCurePower_1_pass;
        public int ThroughCurePower_1_pass_highDensity;
        public int ThroughCurePower_2_pass;
        public int ThroughCurePower_4_pass;
        public int ThroughCurePower_8_pass;
        public int ThroughCurePower_8_pass_highDensity;
        public int ThroughCurePower_16_pass;
        /// <summary>
        /// Advance corrections are doubles for each pass mode; AutomaticAdvanceCorrection below is
        /// a string, not a bool.
        /// </summary>
        public double AdvanceCorrection_1_pass;
        public double AdvanceCorrection_1_pass_highDensity;
        public double AdvanceCorrection_2_pass;
        public double AdvanceCorrection_4_pass;
        public double AdvanceCorrection_8_pass;
        public double AdvanceCorrection_8_pass_highDensity;
        public double AdvanceCorrection_16_pass;
        /// <summary>
        /// Print strategies are plain ints with no enum behind them, so these fields accept any int
        /// value.
        /// </summary>
        public int PrintStrategy_1_pass;
        public int PrintStrategy_1_pass_highDensity;
        public int PrintStrategy_2_pass;
        public int PrintStrategy_4_pass;
        public int PrintStrategy_8_pass;
        public int PrintStrategy_8_pass_highDensity;
        public int PrintStrategy_16_pass;
        public string AutomaticAdvanceCorrection;
        /// <summary>
        /// Five numbered vacuum power ints, which are not tied to the pass modes.
        /// </summary>
        public int VacuumPower_1;
        public int VacuumPower_2;
        public int VacuumPower_3;
        public int VacuumPower_4;
        public int VacuumPower_5;
        /// <summary>
        /// WindingTension and CarriageElevation are strings, while the other roll and handling
        /// values are ints or bools.
        /// </summary>
        public string WindingTension;
        public bool AutomaticMediaJogging;
        public string CarriageElevation;
        public bool SuitableForPrinterCutter;
        public bool ManualLoading;
        public int OuterCoreDiameter;
        public int MediaThickness;
        public int MoistProtection;
        public int FixationDuration;
        public bool RobustBacklit;
        public int InputDancerReferenceForce;
        public int LoadMediaSpoolDistance;
        public int LeaveAtEndOfRoll;
    }
}
