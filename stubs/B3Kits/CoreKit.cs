// Replacement for the maker's B3.CoreKit, which no registry serves: only the base class that
// ActivationServiceClient derives from.
namespace B3.CoreKit
{
    public class Controller
    {
    }
}
