/*
 * Poster section contract: a remembered width plus a method that applies a shared width.
 */
namespace Evtavo.ViewModels;

public interface IVerticalPosterSection
{
    double LastCalculatedWidth { get; set; }
    void ApplyUnifiedWidth(double width);
}
