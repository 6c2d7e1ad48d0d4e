namespace ContactLists.Properties
{
	/// <summary>
	/// Strongly typed access to the strings of messages.resx.
	/// </summary>
	internal class messages
	{
		private static System.Resources.ResourceManager resourceMan;

		internal static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				// Created on first use, without a lock; the base name must match the namespace and
				// resx name, or every lookup throws MissingManifestResourceException.
				if (resourceMan == null)
					resourceMan = new System.Resources.ResourceManager("ContactLists.Properties.messages", typeof(messages).Assembly);
				return resourceMan;
			}
		}

		/// <summary>
		/// When null, each lookup uses the current UI culture of the calling thread, so a change of
		/// culture shows on the next get.
		/// </summary>
		internal static System.Globalization.CultureInfo Culture;

		/// <summary>
		/// Each key is matched exactly as written; an absent key gives null, and a resource that is
		/// not a string throws InvalidOperationException.
		/// </summary>
		internal static string Addresses { get { return ResourceManager.GetString("Addresses", Culture); } }
		internal static string Addresses_in_a_list { get { return ResourceManager.GetString("Addresses_in_a_list", Culture); } }
		internal static string Addresses_to_extract { get { return ResourceManager.GetString("Addresses_to_extract", Culture); } }
		internal static string Addresses_to_keep { get { return ResourceManager.GetString("Addresses_to_keep", Culture); } }
		internal static string Can_t_get_address_lists { get { return ResourceManager.GetString("Can_t_get_address_lists", Culture); } }
		internal static string Clear { get { return ResourceManager.GetString("Clear", Culture); } }
		internal static string Description { get { return ResourceManager.GetString("Description", Culture); } }
		internal static string Domain { get { return ResourceManager.GetString("Domain", Culture); } }
		internal static string Edit_list { get { return ResourceManager.GetString("Edit_list", Culture); } }
		internal static string Enter_list_name { get { return ResourceManager.GetString("Enter_list_name", Culture); } }
		internal static string Export { get { return ResourceManager.GetString("Export", Culture); } }
		internal static string Extract_bad { get { return ResourceManager.GetString("Extract_bad", Culture); } }
		internal static string Extract_domain { get { return ResourceManager.GetString("Extract_domain", Culture); } }
		internal static string Extract_duplicates { get { return ResourceManager.GetString("Extract_duplicates", Culture); } }
		internal static string Extract_good { get { return ResourceManager.GetString("Extract_good", Culture); } }
		internal static string Extract_names { get { return ResourceManager.GetString("Extract_names", Culture); } }
		internal static string Extract_number { get { return ResourceManager.GetString("Extract_number", Culture); } }
		internal static string Extract_status { get { return ResourceManager.GetString("Extract_status", Culture); } }
		internal static string Extract_subscribed { get { return ResourceManager.GetString("Extract_subscribed", Culture); } }
		internal static string Extract_surplus { get { return ResourceManager.GetString("Extract_surplus", Culture); } }
		internal static string Extract_unsubscribed { get { return ResourceManager.GetString("Extract_unsubscribed", Culture); } }
		internal static string Import { get { return ResourceManager.GetString("Import", Culture); } }
		internal static string Intersection { get { return ResourceManager.GetString("Intersection", Culture); } }
		internal static string List_0_already_exists { get { return ResourceManager.GetString("List_0_already_exists", Culture); } }
		internal static string List_is_in_use_ { get { return ResourceManager.GetString("List_is_in_use_", Culture); } }
		internal static string Manage_subscription { get { return ResourceManager.GetString("Manage_subscription", Culture); } }
		internal static string Merge_lists { get { return ResourceManager.GetString("Merge_lists", Culture); } }
		internal static string Move_list { get { return ResourceManager.GetString("Move_list", Culture); } }
		internal static string Names { get { return ResourceManager.GetString("Names", Culture); } }
		internal static string New_list { get { return ResourceManager.GetString("New_list", Culture); } }
		internal static string Recycle { get { return ResourceManager.GetString("Recycle", Culture); } }
		internal static string Remove_all_addresses { get { return ResourceManager.GetString("Remove_all_addresses", Culture); } }
		internal static string Remove_all_addresses_to_Recycle { get { return ResourceManager.GetString("Remove_all_addresses_to_Recycle", Culture); } }
		internal static string Second_list { get { return ResourceManager.GetString("Second_list", Culture); } }
		internal static string Split_list { get { return ResourceManager.GetString("Split_list", Culture); } }
		internal static string Status { get { return ResourceManager.GetString("Status", Culture); } }
		internal static string Subscribe_them { get { return ResourceManager.GetString("Subscribe_them", Culture); } }
		internal static string Subtract_list { get { return ResourceManager.GetString("Subtract_list", Culture); } }
		internal static string Table { get { return ResourceManager.GetString("Table", Culture); } }
		internal static string Worksheet { get { return ResourceManager.GetString("Worksheet", Culture); } }
	}
}
