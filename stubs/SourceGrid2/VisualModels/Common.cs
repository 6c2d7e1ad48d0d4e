// Stand-in for SourceGrid2.VisualModels.Common (SourceGrid 2, not served here): a cell's look, which
// the callers only declare.
namespace SourceGrid2.VisualModels
{
	public class Common
	{
	}
}
