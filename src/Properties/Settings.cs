using System.CodeDom.Compiler;
using System.Configuration;
using System.Runtime.CompilerServices;

namespace Dalnerix.LORDAVEL.Internet.Properties
{
	[CompilerGenerated]
	[GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0")]
	internal sealed partial class Settings : ApplicationSettingsBase
	{
		private static Settings defaultInstance = ((Settings)(ApplicationSettingsBase.Synchronized(new Settings())));

		public static Settings Default
		{
			get
			{
				return defaultInstance;
			}
		}

		[ApplicationScopedSetting]
		[SpecialSetting(SpecialSetting.WebServiceUrl)]
		[DefaultSettingValue("http://uslugi.example/KursyWalutNBP.asmx")]
		public string TelleNor_KursyWalutNBP_KursyWalutNBPEx
		{
			get
			{
				return ((string)(this["TelleNor_KursyWalutNBP_KursyWalutNBPEx"]));
			}
		}

		[ApplicationScopedSetting]
		[SpecialSetting(SpecialSetting.WebServiceUrl)]
		[DefaultSettingValue("http://uslugi.example/BankiWrnty.asmx")]
		public string TelleNor_BankiWrnty_BankiWrnty
		{
			get
			{
				return ((string)(this["TelleNor_BankiWrnty_BankiWrnty"]));
			}
		}

		[ApplicationScopedSetting]
		[SpecialSetting(SpecialSetting.WebServiceUrl)]
		[DefaultSettingValue("http://uslugi.example/OddzialyWrnty.asmx")]
		public string TelleNor_OddzialyWrnty_OddzialyWrnty
		{
			get
			{
				return ((string)(this["TelleNor_OddzialyWrnty_OddzialyWrnty"]));
			}
		}

		[ApplicationScopedSetting]
		[SpecialSetting(SpecialSetting.WebServiceUrl)]
		[DefaultSettingValue("http://uslugi.example/UslugiWrnty.asmx")]
		public string TelleNor_UslugiWrnty_UslugiWrnty
		{
			get
			{
				return ((string)(this["TelleNor_UslugiWrnty_UslugiWrnty"]));
			}
		}

		[ApplicationScopedSetting]
		[SpecialSetting(SpecialSetting.WebServiceUrl)]
		[DefaultSettingValue("http://sms.uslugi.example/Svc.asmx")]
		public string TelleNor_pl_isklep24_ssl_Svc
		{
			get
			{
				return ((string)(this["TelleNor_pl_isklep24_ssl_Svc"]));
			}
		}

		[ApplicationScopedSetting]
		[SpecialSetting(SpecialSetting.WebServiceUrl)]
		[DefaultSettingValue("http://bramka.uslugi.example/GateService")]
		public string TelleNor_pl_gov_mf_e_deklaracje_bramka_GateService
		{
			get
			{
				return ((string)(this["TelleNor_pl_gov_mf_e_deklaracje_bramka_GateService"]));
			}
		}

		[ApplicationScopedSetting]
		[SpecialSetting(SpecialSetting.WebServiceUrl)]
		[DefaultSettingValue("http://ec.europa.eu/taxation_customs/vies/services/checkVatService")]
		public string TelleNor_VATInformationExchangeSystem_checkVatService
		{
			get
			{
				return ((string)(this["TelleNor_VATInformationExchangeSystem_checkVatService"]));
			}
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue("xLBd309GUekxvQj6ZX5A")]
		public string MessageBrokerAuth
		{
			get
			{
				return ((string)(this["MessageBrokerAuth"]));
			}
		}
	}
}
