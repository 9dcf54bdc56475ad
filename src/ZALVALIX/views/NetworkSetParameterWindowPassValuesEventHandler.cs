/*
 * Declares a callback type that hands over a network parameter set as twelve positional values.
 */
namespace ZALVALIX.views
{
        /// <summary>
        /// Ten of the values are doubles, so swapped arguments still compile; handlers must match
        /// this order exactly.
        /// </summary>
        public delegate void NetworkSetParameterWindowPassValuesEventHandler(
                             string _projectName,
                             double _supplyWaterTemp,
                             double _returnWaterTemp,
                             string _pipeStyle,
                             int _pipeStyleIndex,
                             double _pipeRoughtness,
                             double _smallEconomicSpecificFrictionalHeadLoss,
                             double _largeEconomicSpecificFrictionalHeadLoss,
                             double _maxSpecificFrictionalHeadLoss,
                             double _maxCoeNotBalance,
                             double _mediumDensity,
                             double _mediumViscosity);
}
