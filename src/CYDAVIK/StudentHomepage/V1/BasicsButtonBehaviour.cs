/*
 * Adds no behaviour of its own to StudentHomepageButtonBehaviour.
 */
namespace CYDAVIK.StudentHomepage.V1
{
	public class BasicsButtonBehaviour : StudentHomepageButtonBehaviour
	{

	}
}
