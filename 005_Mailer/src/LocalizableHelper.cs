/*
 * Applies a culture's localized Text values to a form that already exists. It reads the strings
 * from the form type's resources under keys of the form "fieldName.Text". It looks at each private
 * instance field of the form whose type has a Text property. Menus get special handling: each of
 * their items is updated in turn.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;
using System.Globalization;


namespace Mailer
{
	internal sealed class LocalizableHelper
	{
		public static void TranslateFormTo(Form form, System.Globalization.CultureInfo cultureInfo) 
		{
			Type	type = form.GetType();
			ResourceManager resources = new ResourceManager(type);
			// DeclaredOnly leaves out fields declared in base classes, so controls that belong to
			// a base form are not translated.
			FieldInfo[] formFields = type.GetFields(BindingFlags.NonPublic|BindingFlags.DeclaredOnly|BindingFlags.Instance);
			foreach (FieldInfo fieldInfo in formFields) 
			{
				PropertyInfo textProperty = fieldInfo.FieldType.GetProperty("Text");

				if (textProperty != null) 
				{
					// If the resource has no such key, this is null, and a null Text is then
					// assigned.
					string localizedText = (string) resources.GetObject(fieldInfo.Name + '.' + textProperty.Name, cultureInfo);
					object value = fieldInfo.GetValue(form);

					if(value is System.Windows.Forms.Menu)
					{
						Menu menu = (Menu)fieldInfo.GetValue(form);
						// Menu items carry no field name of their own. Each top-level item is
						// matched by searching the form's MenuItem fields for the same instance.
						// Nested submenu items are not visited.
						foreach(MenuItem menuItem in menu.MenuItems)
						{
							foreach (FieldInfo fieldInfoItem in formFields)
							{
								if(fieldInfoItem.FieldType == typeof(MenuItem) &&
									fieldInfoItem.GetValue(form) == menuItem)
								{
									string localizedTextItem = (string) resources.GetObject(fieldInfoItem.Name + ".Text", cultureInfo);
									menuItem.Text = localizedTextItem;
									break;
								}
							}
						}

						// The menu's own Text is deliberately not set.
						continue;
					}

					if(value != null)
						textProperty.SetValue(value, localizedText, null);



				}
			}
		}

		public LocalizableHelper()
		{
		}
	}
}
