/*
 * Section that stores its last computed width and accepts a shared width.
 */
namespace Evtavo.ViewModels;

public interface IHorizontalMediaSection
{
    double LastCalculatedWidth { get; set; }
    void ApplyUnifiedWidth(double width);
}
