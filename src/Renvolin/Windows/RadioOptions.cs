/*
 * Two options numbered from zero, so the default is PercentErrorOption.
 */
namespace Renvolin.Windows  {
    enum RadioOptions {
        PercentErrorOption = 0,
        ErrorRangeOption = 1, 
    }
}
