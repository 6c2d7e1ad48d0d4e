namespace Mailer.OptInForm
{
	/// <summary>
	/// The code generated for an opt-in form: an HTML form, or a WordPress PHP page.
	/// </summary>
	public enum OptInGenerationType
	{
		Html,
		Wordpress
	}
}
