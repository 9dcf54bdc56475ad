/*
 * Declares a callback type carrying the same twelve values as the network parameter callback, plus
 * a trailing _isApplyExistingPipe flag.
 */
namespace ZALVALIX.views
{
    /// <summary>
    /// Handlers receive _pipeStyle as text and _pipeStyleIndex as a number, passed separately.
    /// </summary>
    public delegate void SetParametersWindowPassValuesEventHandler(string _projectName,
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
                         double _mediumViscosity,
                         bool _isApplyExistingPipe
                         );
}
