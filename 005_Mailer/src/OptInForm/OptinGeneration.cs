/*
 * Builds opt-in form code by filling placeholder tokens in template files read from
 * data\SigninTemplates. The generation type picks the main template: HTML or PHP. One snippet is
 * added per checked field, and the action type picks a buttons snippet or a hidden-field snippet
 * plus an action id and button label. Any template that is missing or unreadable becomes "", so
 * its tokens simply produce no text.
 */
using Common;
using System;
using System.Data.SqlClient;
namespace Mailer.OptInForm
{
	public class OptinGeneration
	{
		public static string Generate(OptInItem optInItem, OptInGenerationType optInGenerationType)
		{
			string result = string.Empty;
			string templateCode = string.Empty;
			string additionalFields = string.Empty;
			string additionalButtons = string.Empty;
			string additionalHiddenField = string.Empty;
			if (optInGenerationType == OptInGenerationType.Html)
			{
				result = OptinGeneration.GetTemplateCode("signin.txt");
			}
			else
			{
				result = OptinGeneration.GetTemplateCode("opt-in.php");
			}
			templateCode = OptinGeneration.GetTemplateCode("additionalfields.txt");
			// templateCode holds the per-field snippet from additionalfields.txt, and
			// additionalFields holds the buttons snippet from additionalbuttons.txt.
			additionalFields = OptinGeneration.GetTemplateCode("additionalbuttons.txt");
			additionalHiddenField = OptinGeneration.GetTemplateCode("additionalhiddenfield.txt");
			System.Text.StringBuilder sb_fields = new System.Text.StringBuilder();
			string oneField = "";
			OptInFields fields = optInItem.OptInFields;
			for (int i = 0; i < fields.Count; i++)
			{
				if (fields[i].IsChecked)
				{
					// Replace is case-sensitive, so "[Field]" gets the caption and "[field]" the
					// lower-cased name; for example, Caption "First Name" with Name "FirstName"
					// gives "First Name" and "firstname".
					oneField = templateCode.Replace("[Field]", fields[i].Caption).Replace("[field]", fields[i].Name.ToLower());
					sb_fields.Append(oneField);
				}
			}
			System.Text.StringBuilder sb_buttons = new System.Text.StringBuilder();
			System.Text.StringBuilder sb_hiddenFields = new System.Text.StringBuilder();
			string buttonvalue = string.Empty;
			int actionID = -1;
			// Subscribe_UnSubscribe adds the buttons snippet with action id -1 and label "Submit".
			// Subscribe and Unsubscribe add the hidden field with ids 1 and 0. Any other value
			// leaves both empty, the id -1 and the label "".
			if (optInItem.OptInAction == OptInAction.Subscribe_UnSubscribe)
			{
				sb_buttons.Append(additionalFields);
				buttonvalue = "Submit";
			}
			else
			{
				if (optInItem.OptInAction == OptInAction.Subscribe)
				{
					sb_hiddenFields.Append(additionalHiddenField);
					actionID = 1;
					buttonvalue = "Subscribe";
				}
				else
				{
					if (optInItem.OptInAction == OptInAction.Unsubscribe)
					{
						sb_hiddenFields.Append(additionalHiddenField);
						actionID = 0;
						buttonvalue = "Unsubscribe";
					}
				}
			}
			// The snippets are inserted first, so any [form_id], [client_id], [action_id] or
			// [buttonValue] tokens inside them are filled by the later replacements as well.
			result = result.Replace("[additional_fields]", sb_fields.ToString()).Replace("[additional_buttons]", sb_buttons.ToString()).Replace("[additional_hidden_field]", sb_hiddenFields.ToString()).Replace("[form_id]", optInItem.ID.ToString()).Replace("[client_id]", m.TrackProxy.ClientID.ToString()).Replace("[action_id]", actionID.ToString()).Replace("[buttonValue]", buttonvalue);
			return result;
		}
		/// <summary>
		/// Reads a template from data\SigninTemplates under the program's folder, returning "" when
		/// the file is absent or a read fails.
		/// </summary>
		private static string GetTemplateCode(string filename)
		{
			string code = string.Empty;
			string a_file = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "data", "SigninTemplates", filename);
			if (!System.IO.File.Exists(a_file))
			{
				return "";
			}
			try
			{
				using (System.IO.StreamReader sr = new System.IO.StreamReader(a_file))
				{
					code = sr.ReadToEnd();
				}
			}
			catch (System.Exception ex)
			{
				// A read failure is shown to the user, and the template then counts as empty.
				ExMgr.Alert(ex);
				return "";
			}
			return code;
		}
	}
}
