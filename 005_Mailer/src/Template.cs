namespace Mailer
{
	/// <summary>
	/// Шаблон сообщения.
	/// </summary>
	public class Template
	{
		/// <summary>
		/// Имя шаблона, соответствует имени папки, в которой он хранится.
		/// </summary>
		public string Name=string.Empty;

		/// <summary>
		/// Полное имя шаблона.
		/// </summary> 
		public string FullName=string.Empty;
		
		/// <summary>
		/// Полный путь к предварительному изображению шаблона.
		/// </summary>
		public string ImageFileName=string.Empty;

		/// <summary>
		/// Полный путь к html файлу шаблона.
		/// </summary>
		public string HTMLDirName=string.Empty;

		public Template()
		{
		}

		public Template(string name, string fullName)
		{
			Name=name;
			FullName=fullName;
			// сразу инициализируем в нужном порядке
			ImageFileName=System.IO.Path.Combine(fullName, "Preview.JPG");
			HTMLDirName=System.IO.Path.Combine(fullName, "html");
		}

		public Template Clone()
		{
			// The parameterless constructor leaves every field empty, so all four fields are
			// copied here one by one.
			Template result=new Template();

			result.Name=string.Copy(Name);
			result.FullName=string.Copy(FullName);
			result.ImageFileName=string.Copy(ImageFileName);
			result.HTMLDirName=string.Copy(HTMLDirName);

			return result;
		}
	}

}
