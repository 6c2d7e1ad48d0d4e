namespace Common.Properties
{
	/// <summary>
	/// Strongly typed access to the resources of messages.resx.
	/// </summary>
	internal class messages
	{
		private static System.Resources.ResourceManager resourceMan;

		internal static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				// Same pattern as the image resources: created on first use, without a lock.
				if (resourceMan == null)
					resourceMan = new System.Resources.ResourceManager("Common.Properties.messages", typeof(messages).Assembly);
				return resourceMan;
			}
		}

		/// <summary>
		/// When null, each lookup uses the current UI culture of the calling thread, so a change of
		/// culture takes effect on the next get.
		/// </summary>
		internal static System.Globalization.CultureInfo Culture;

		/// <summary>
		/// Each key is matched exactly as written, including its spelling; an absent key gives
		/// null, and a resource that is not a string throws InvalidOperationException.
		/// </summary>
		internal static string Are_you_sure_ { get { return ResourceManager.GetString("Are_you_sure_", Culture); } }
		internal static string Assign_name_for_configured_database_connection { get { return ResourceManager.GetString("Assign_name_for_configured_database_connection", Culture); } }
		internal static string Attention { get { return ResourceManager.GetString("Attention", Culture); } }
		internal static string Can_t_open_database { get { return ResourceManager.GetString("Can_t_open_database", Culture); } }
		internal static string Can_t_remove__data_source_is_currently_in_use_ { get { return ResourceManager.GetString("Can_t_remove__data_source_is_currently_in_use_", Culture); } }
		internal static string Can_t_use_a_name_which_is_in_use { get { return ResourceManager.GetString("Can_t_use_a_name_which_is_in_use", Culture); } }
		internal static string Connection_string { get { return ResourceManager.GetString("Connection_string", Culture); } }
		internal static string Enter_information_required_by_server { get { return ResourceManager.GetString("Enter_information_required_by_server", Culture); } }
		internal static string Enter_name { get { return ResourceManager.GetString("Enter_name", Culture); } }
		internal static string Finish { get { return ResourceManager.GetString("Finish", Culture); } }
		internal static string Name { get { return ResourceManager.GetString("Name", Culture); } }
		internal static string Next { get { return ResourceManager.GetString("Next", Culture); } }
		internal static string Please__enter_database_sourse_name_ { get { return ResourceManager.GetString("Please__enter_database_sourse_name_", Culture); } }
		internal static string Please_select_database_or_create_a_new_one { get { return ResourceManager.GetString("Please_select_database_or_create_a_new_one", Culture); } }
		internal static string Please_select_table { get { return ResourceManager.GetString("Please_select_table", Culture); } }
		internal static string Please_specify_database_name_ { get { return ResourceManager.GetString("Please_specify_database_name_", Culture); } }
		internal static string Please_specify_field { get { return ResourceManager.GetString("Please_specify_field", Culture); } }
		internal static string Preview_database { get { return ResourceManager.GetString("Preview_database", Culture); } }
		internal static string Registration_failed_ { get { return ResourceManager.GetString("Registration_failed_", Culture); } }
		internal static string Registration_successful_ { get { return ResourceManager.GetString("Registration_successful_", Culture); } }
		internal static string Select_Mapping { get { return ResourceManager.GetString("Select_Mapping", Culture); } }
		internal static string Select_data_provider { get { return ResourceManager.GetString("Select_data_provider", Culture); } }
		internal static string Select_database { get { return ResourceManager.GetString("Select_database", Culture); } }
		internal static string Select_database_file { get { return ResourceManager.GetString("Select_database_file", Culture); } }
		internal static string Select_table { get { return ResourceManager.GetString("Select_table", Culture); } }
		internal static string Selected_fields_must_not_be_repeated_ { get { return ResourceManager.GetString("Selected_fields_must_not_be_repeated_", Culture); } }
		internal static string Specify_connection_string_or_generate_it_using_Data_Link_Wizard { get { return ResourceManager.GetString("Specify_connection_string_or_generate_it_using_Data_Link_Wizard", Culture); } }
		internal static string Specify_correspondent_fields__Fill_in_all_required_fields { get { return ResourceManager.GetString("Specify_correspondent_fields__Fill_in_all_required_fields", Culture); } }
		internal static string This_name_already_exists { get { return ResourceManager.GetString("This_name_already_exists", Culture); } }
	}
}
