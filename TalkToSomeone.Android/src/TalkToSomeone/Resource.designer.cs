#pragma warning disable 1591

namespace TalkToSomeone {
	
	
	/// <summary>Aapt-generated resource constants for the whole Android project.</summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource {
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}

		public static void UpdateIdValues() {
			global::ModernHttpClient.Resource.String.library_name = global::TalkToSomeone.Resource.String.library_name;
			global::PCLStorage.Resource.String.ApplicationName = global::TalkToSomeone.Resource.String.ApplicationName;
			global::PCLStorage.Resource.String.Hello = global::TalkToSomeone.Resource.String.Hello;
			global::SQLite.Net.Platform.XamarinAndroid.Resource.String.ApplicationName = global::TalkToSomeone.Resource.String.ApplicationName;
			global::SQLite.Net.Platform.XamarinAndroid.Resource.String.Hello = global::TalkToSomeone.Resource.String.Hello;
		}
		
		public class Animation {
			
			// aapt resource value: 0x7f040000
			public const int slide_in_left = 2130968576;
			
			// aapt resource value: 0x7f040001
			public const int slide_in_right = 2130968577;
			
			// aapt resource value: 0x7f040002
			public const int slide_out_left = 2130968578;
			
			// aapt resource value: 0x7f040003
			public const int slide_out_right = 2130968579;
			
			static Animation() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Animation() {
			}
		}
		
		public class Attribute {
			
			// aapt resource value: 0x7f010002
			public const int circleCrop = 2130771970;
			
			// aapt resource value: 0x7f010001
			public const int imageAspectRatio = 2130771969;
			
			// aapt resource value: 0x7f010000
			public const int imageAspectRatioAdjust = 2130771968;
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public class Color {
			
			// aapt resource value: 0x7f07000a
			public const int accent = 2131165194;
			
			// aapt resource value: 0x7f070009
			public const int common_action_bar_splitter = 2131165193;
			
			// aapt resource value: 0x7f070000
			public const int common_signin_btn_dark_text_default = 2131165184;
			
			// aapt resource value: 0x7f070002
			public const int common_signin_btn_dark_text_disabled = 2131165186;
			
			// aapt resource value: 0x7f070003
			public const int common_signin_btn_dark_text_focused = 2131165187;
			
			// aapt resource value: 0x7f070001
			public const int common_signin_btn_dark_text_pressed = 2131165185;
			
			// aapt resource value: 0x7f070008
			public const int common_signin_btn_default_background = 2131165192;
			
			// aapt resource value: 0x7f070004
			public const int common_signin_btn_light_text_default = 2131165188;
			
			// aapt resource value: 0x7f070006
			public const int common_signin_btn_light_text_disabled = 2131165190;
			
			// aapt resource value: 0x7f070007
			public const int common_signin_btn_light_text_focused = 2131165191;
			
			// aapt resource value: 0x7f070005
			public const int common_signin_btn_light_text_pressed = 2131165189;
			
			// aapt resource value: 0x7f07000b
			public const int common_signin_btn_text_dark = 2131165195;
			
			// aapt resource value: 0x7f07000c
			public const int common_signin_btn_text_light = 2131165196;
			
			// aapt resource value: 0x7f07000d
			public const int light_blue = 2131165197;
			
			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}
		
		public class Drawable {
			
			// aapt resource value: 0x7f020000
			public const int add = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int back = 2130837505;
			
			// aapt resource value: 0x7f020042
			public const int bubble_receive = 2130837570;
			
			// aapt resource value: 0x7f020043
			public const int bubble_send = 2130837571;
			
			// aapt resource value: 0x7f020002
			public const int camera = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int chatfrom = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int chatfrom_bg_light_normal = 2130837508;
			
			// aapt resource value: 0x7f020005
			public const int chatfrom_bg_light_pressed = 2130837509;
			
			// aapt resource value: 0x7f020006
			public const int chatfrom_bg_normal = 2130837510;
			
			// aapt resource value: 0x7f020007
			public const int chatfrom_bg_pressed = 2130837511;
			
			// aapt resource value: 0x7f020008
			public const int chatto = 2130837512;
			
			// aapt resource value: 0x7f020009
			public const int chatto_bg_dark_normal = 2130837513;
			
			// aapt resource value: 0x7f02000a
			public const int chatto_bg_dark_pressed = 2130837514;
			
			// aapt resource value: 0x7f02000b
			public const int chatto_bg_normal = 2130837515;
			
			// aapt resource value: 0x7f02000c
			public const int chatto_bg_pressed = 2130837516;
			
			// aapt resource value: 0x7f02000d
			public const int chatto_record = 2130837517;
			
			// aapt resource value: 0x7f02000e
			public const int circle = 2130837518;
			
			// aapt resource value: 0x7f02000f
			public const int common_full_open_on_phone = 2130837519;
			
			// aapt resource value: 0x7f020010
			public const int common_ic_googleplayservices = 2130837520;
			
			// aapt resource value: 0x7f020011
			public const int common_signin_btn_icon_dark = 2130837521;
			
			// aapt resource value: 0x7f020012
			public const int common_signin_btn_icon_disabled_dark = 2130837522;
			
			// aapt resource value: 0x7f020013
			public const int common_signin_btn_icon_disabled_focus_dark = 2130837523;
			
			// aapt resource value: 0x7f020014
			public const int common_signin_btn_icon_disabled_focus_light = 2130837524;
			
			// aapt resource value: 0x7f020015
			public const int common_signin_btn_icon_disabled_light = 2130837525;
			
			// aapt resource value: 0x7f020016
			public const int common_signin_btn_icon_focus_dark = 2130837526;
			
			// aapt resource value: 0x7f020017
			public const int common_signin_btn_icon_focus_light = 2130837527;
			
			// aapt resource value: 0x7f020018
			public const int common_signin_btn_icon_light = 2130837528;
			
			// aapt resource value: 0x7f020019
			public const int common_signin_btn_icon_normal_dark = 2130837529;
			
			// aapt resource value: 0x7f02001a
			public const int common_signin_btn_icon_normal_light = 2130837530;
			
			// aapt resource value: 0x7f02001b
			public const int common_signin_btn_icon_pressed_dark = 2130837531;
			
			// aapt resource value: 0x7f02001c
			public const int common_signin_btn_icon_pressed_light = 2130837532;
			
			// aapt resource value: 0x7f02001d
			public const int common_signin_btn_text_dark = 2130837533;
			
			// aapt resource value: 0x7f02001e
			public const int common_signin_btn_text_disabled_dark = 2130837534;
			
			// aapt resource value: 0x7f02001f
			public const int common_signin_btn_text_disabled_focus_dark = 2130837535;
			
			// aapt resource value: 0x7f020020
			public const int common_signin_btn_text_disabled_focus_light = 2130837536;
			
			// aapt resource value: 0x7f020021
			public const int common_signin_btn_text_disabled_light = 2130837537;
			
			// aapt resource value: 0x7f020022
			public const int common_signin_btn_text_focus_dark = 2130837538;
			
			// aapt resource value: 0x7f020023
			public const int common_signin_btn_text_focus_light = 2130837539;
			
			// aapt resource value: 0x7f020024
			public const int common_signin_btn_text_light = 2130837540;
			
			// aapt resource value: 0x7f020025
			public const int common_signin_btn_text_normal_dark = 2130837541;
			
			// aapt resource value: 0x7f020026
			public const int common_signin_btn_text_normal_light = 2130837542;
			
			// aapt resource value: 0x7f020027
			public const int common_signin_btn_text_pressed_dark = 2130837543;
			
			// aapt resource value: 0x7f020028
			public const int common_signin_btn_text_pressed_light = 2130837544;
			
			// aapt resource value: 0x7f020029
			public const int heart_like = 2130837545;
			
			// aapt resource value: 0x7f02002a
			public const int heart_like_checked = 2130837546;
			
			// aapt resource value: 0x7f02002b
			public const int heart_like_normal = 2130837547;
			
			// aapt resource value: 0x7f02002c
			public const int heart_unlike = 2130837548;
			
			// aapt resource value: 0x7f02002d
			public const int heart_unlike_checked = 2130837549;
			
			// aapt resource value: 0x7f02002e
			public const int heart_unlike_normal = 2130837550;
			
			// aapt resource value: 0x7f02002f
			public const int ic_action_accept = 2130837551;
			
			// aapt resource value: 0x7f020030
			public const int ic_action_cancel = 2130837552;
			
			// aapt resource value: 0x7f020044
			public const int ic_stat_ic_notification = 2130837572;
			
			// aapt resource value: 0x7f020031
			public const int icon = 2130837553;
			
			// aapt resource value: 0x7f020045
			public const int icon_256 = 2130837573;
			
			// aapt resource value: 0x7f020032
			public const int icon_small = 2130837554;
			
			// aapt resource value: 0x7f020046
			public const int input_bg = 2130837574;
			
			// aapt resource value: 0x7f020047
			public const int input_bg3 = 2130837575;
			
			// aapt resource value: 0x7f020048
			public const int input_bg_deleted = 2130837576;
			
			// aapt resource value: 0x7f020033
			public const int language = 2130837555;
			
			// aapt resource value: 0x7f020034
			public const int loading_more = 2130837556;
			
			// aapt resource value: 0x7f020035
			public const int microphone = 2130837557;
			
			// aapt resource value: 0x7f020036
			public const int more_overflow = 2130837558;
			
			// aapt resource value: 0x7f020037
			public const int pause = 2130837559;
			
			// aapt resource value: 0x7f020038
			public const int play = 2130837560;
			
			// aapt resource value: 0x7f020039
			public const int progress_spinner_small = 2130837561;
			
			// aapt resource value: 0x7f02003a
			public const int radar = 2130837562;
			
			// aapt resource value: 0x7f02003b
			public const int radar2 = 2130837563;
			
			// aapt resource value: 0x7f02003c
			public const int radar2_spinner = 2130837564;
			
			// aapt resource value: 0x7f02003d
			public const int radar_spinner = 2130837565;
			
			// aapt resource value: 0x7f02003e
			public const int sending = 2130837566;
			
			// aapt resource value: 0x7f02003f
			public const int spinner_small = 2130837567;
			
			// aapt resource value: 0x7f020040
			public const int splash = 2130837568;
			
			// aapt resource value: 0x7f020041
			public const int stop_match = 2130837569;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public class Id {
			
			// aapt resource value: 0x7f0a0032
			public const int accept = 2131361842;
			
			// aapt resource value: 0x7f0a0030
			public const int accept_button = 2131361840;
			
			// aapt resource value: 0x7f0a0004
			public const int actionbar_container = 2131361796;
			
			// aapt resource value: 0x7f0a0006
			public const int ad_container = 2131361798;
			
			// aapt resource value: 0x7f0a0000
			public const int adjust_height = 2131361792;
			
			// aapt resource value: 0x7f0a0001
			public const int adjust_width = 2131361793;
			
			// aapt resource value: 0x7f0a0033
			public const int audio = 2131361843;
			
			// aapt resource value: 0x7f0a0034
			public const int audio_play_icon = 2131361844;
			
			// aapt resource value: 0x7f0a0035
			public const int audio_stop_icon = 2131361845;
			
			// aapt resource value: 0x7f0a0059
			public const int audio_time = 2131361881;
			
			// aapt resource value: 0x7f0a0003
			public const int background_image = 2131361795;
			
			// aapt resource value: 0x7f0a0026
			public const int bottom_write_bar = 2131361830;
			
			// aapt resource value: 0x7f0a0036
			public const int bubble = 2131361846;
			
			// aapt resource value: 0x7f0a0037
			public const int button = 2131361847;
			
			// aapt resource value: 0x7f0a0031
			public const int cancel_button = 2131361841;
			
			// aapt resource value: 0x7f0a0019
			public const int cdetails = 2131361817;
			
			// aapt resource value: 0x7f0a0005
			public const int connection_indicator = 2131361797;
			
			// aapt resource value: 0x7f0a001e
			public const int conversation_list = 2131361822;
			
			// aapt resource value: 0x7f0a0018
			public const int ctitle = 2131361816;
			
			// aapt resource value: 0x7f0a0038
			public const int divider = 2131361848;
			
			// aapt resource value: 0x7f0a0039
			public const int download = 2131361849;
			
			// aapt resource value: 0x7f0a003a
			public const int email = 2131361850;
			
			// aapt resource value: 0x7f0a0023
			public const int empty_hint = 2131361827;
			
			// aapt resource value: 0x7f0a0017
			public const int favoriteButton = 2131361815;
			
			// aapt resource value: 0x7f0a003b
			public const int frame = 2131361851;
			
			// aapt resource value: 0x7f0a001f
			public const int frameLayout2 = 2131361823;
			
			// aapt resource value: 0x7f0a003c
			public const int holdToTalk = 2131361852;
			
			// aapt resource value: 0x7f0a003d
			public const int ignore = 2131361853;
			
			// aapt resource value: 0x7f0a003e
			public const int image = 2131361854;
			
			// aapt resource value: 0x7f0a001b
			public const int imageView1 = 2131361819;
			
			// aapt resource value: 0x7f0a002d
			public const int image_button = 2131361837;
			
			// aapt resource value: 0x7f0a003f
			public const int input = 2131361855;
			
			// aapt resource value: 0x7f0a0028
			public const int input_audio_box = 2131361832;
			
			// aapt resource value: 0x7f0a0029
			public const int input_audio_hold = 2131361833;
			
			// aapt resource value: 0x7f0a002a
			public const int input_audio_recording = 2131361834;
			
			// aapt resource value: 0x7f0a0027
			public const int input_box = 2131361831;
			
			// aapt resource value: 0x7f0a002c
			public const int input_button = 2131361836;
			
			// aapt resource value: 0x7f0a0040
			public const int keyboard = 2131361856;
			
			// aapt resource value: 0x7f0a002e
			public const int linearLayout1 = 2131361838;
			
			// aapt resource value: 0x7f0a0041
			public const int list = 2131361857;
			
			// aapt resource value: 0x7f0a0042
			public const int loading = 2131361858;
			
			// aapt resource value: 0x7f0a0043
			public const int loginAnonymous = 2131361859;
			
			// aapt resource value: 0x7f0a0044
			public const int loginFacebook = 2131361860;
			
			// aapt resource value: 0x7f0a0045
			public const int loginMicrosoft = 2131361861;
			
			// aapt resource value: 0x7f0a0046
			public const int loginWeibo = 2131361862;
			
			// aapt resource value: 0x7f0a0047
			public const int login_inputs = 2131361863;
			
			// aapt resource value: 0x7f0a0048
			public const int login_privacy = 2131361864;
			
			// aapt resource value: 0x7f0a0007
			public const int main_content = 2131361799;
			
			// aapt resource value: 0x7f0a001c
			public const int main_root = 2131361820;
			
			// aapt resource value: 0x7f0a0021
			public const int match_progress = 2131361825;
			
			// aapt resource value: 0x7f0a0010
			public const int message_audio = 2131361808;
			
			// aapt resource value: 0x7f0a0013
			public const int message_audio_duration = 2131361811;
			
			// aapt resource value: 0x7f0a000b
			public const int message_content = 2131361803;
			
			// aapt resource value: 0x7f0a0014
			public const int message_download_progress = 2131361812;
			
			// aapt resource value: 0x7f0a000f
			public const int message_image = 2131361807;
			
			// aapt resource value: 0x7f0a0025
			public const int message_list = 2131361829;
			
			// aapt resource value: 0x7f0a0012
			public const int message_pause = 2131361810;
			
			// aapt resource value: 0x7f0a0011
			public const int message_play = 2131361809;
			
			// aapt resource value: 0x7f0a0016
			public const int message_receive_failed = 2131361814;
			
			// aapt resource value: 0x7f0a0009
			public const int message_root = 2131361801;
			
			// aapt resource value: 0x7f0a0015
			public const int message_send_failed = 2131361813;
			
			// aapt resource value: 0x7f0a000a
			public const int message_sending = 2131361802;
			
			// aapt resource value: 0x7f0a000c
			public const int message_text = 2131361804;
			
			// aapt resource value: 0x7f0a0008
			public const int message_time = 2131361800;
			
			// aapt resource value: 0x7f0a000e
			public const int message_translated_text = 2131361806;
			
			// aapt resource value: 0x7f0a000d
			public const int message_translation_separator = 2131361805;
			
			// aapt resource value: 0x7f0a0002
			public const int none = 2131361794;
			
			// aapt resource value: 0x7f0a002f
			public const int notify_text = 2131361839;
			
			// aapt resource value: 0x7f0a0049
			public const int photo = 2131361865;
			
			// aapt resource value: 0x7f0a004a
			public const int placeholder = 2131361866;
			
			// aapt resource value: 0x7f0a004b
			public const int placeholder_tip1 = 2131361867;
			
			// aapt resource value: 0x7f0a004c
			public const int placeholder_tip2 = 2131361868;
			
			// aapt resource value: 0x7f0a004d
			public const int progress = 2131361869;
			
			// aapt resource value: 0x7f0a004e
			public const int record = 2131361870;
			
			// aapt resource value: 0x7f0a002b
			public const int record_button = 2131361835;
			
			// aapt resource value: 0x7f0a004f
			public const int recording = 2131361871;
			
			// aapt resource value: 0x7f0a0050
			public const int recordingWatermark = 2131361872;
			
			// aapt resource value: 0x7f0a0051
			public const int reload = 2131361873;
			
			// aapt resource value: 0x7f0a0052
			public const int resend = 2131361874;
			
			// aapt resource value: 0x7f0a0053
			public const int row = 2131361875;
			
			// aapt resource value: 0x7f0a0020
			public const int start_button = 2131361824;
			
			// aapt resource value: 0x7f0a0022
			public const int stop_button = 2131361826;
			
			// aapt resource value: 0x7f0a0054
			public const int text = 2131361876;
			
			// aapt resource value: 0x7f0a0055
			public const int texteditor = 2131361877;
			
			// aapt resource value: 0x7f0a0056
			public const int timeAgo = 2131361878;
			
			// aapt resource value: 0x7f0a0057
			public const int translatedText = 2131361879;
			
			// aapt resource value: 0x7f0a0058
			public const int username = 2131361880;
			
			// aapt resource value: 0x7f0a001a
			public const int view_switcher = 2131361818;
			
			// aapt resource value: 0x7f0a001d
			public const int welcome = 2131361821;
			
			// aapt resource value: 0x7f0a0024
			public const int welcome_subtitle = 2131361828;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class Integer {
			
			// aapt resource value: 0x7f080000
			public const int google_play_services_version = 2131230720;
			
			static Integer() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer() {
			}
		}
		
		public class Layout {
			
			// aapt resource value: 0x7f030009
			public const int FeedbackActivity = 2130903049;
			
			// aapt resource value: 0x7f03000a
			public const int LoginActivity = 2130903050;
			
			// aapt resource value: 0x7f03000b
			public const int MessageActionBarLayout = 2130903051;
			
			// aapt resource value: 0x7f03000c
			public const int MessageLayout = 2130903052;
			
			// aapt resource value: 0x7f03000d
			public const int SplashScreen = 2130903053;
			
			// aapt resource value: 0x7f030000
			public const int @base = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int bubble = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int contact = 2130903042;
			
			// aapt resource value: 0x7f030003
			public const int imageviewer = 2130903043;
			
			// aapt resource value: 0x7f030004
			public const int loadingmore = 2130903044;
			
			// aapt resource value: 0x7f030005
			public const int main = 2130903045;
			
			// aapt resource value: 0x7f030006
			public const int message = 2130903046;
			
			// aapt resource value: 0x7f03000e
			public const int message_item_layout = 2130903054;
			
			// aapt resource value: 0x7f030007
			public const int notifyfriend = 2130903047;
			
			// aapt resource value: 0x7f030008
			public const int splash = 2130903048;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public class Raw {
			
			// aapt resource value: 0x7f050000
			public const int matched = 2131034112;
			
			static Raw() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Raw() {
			}
		}
		
		public class String {
			
			// aapt resource value: 0x7f060023
			public const int ApplicationName = 2131099683;
			
			// aapt resource value: 0x7f060022
			public const int Hello = 2131099682;
			
			// aapt resource value: 0x7f060025
			public const int appdisplayname = 2131099685;
			
			// aapt resource value: 0x7f060001
			public const int auth_google_play_services_client_facebook_display_name = 2131099649;
			
			// aapt resource value: 0x7f060000
			public const int auth_google_play_services_client_google_display_name = 2131099648;
			
			// aapt resource value: 0x7f060004
			public const int common_android_wear_notification_needs_update_text = 2131099652;
			
			// aapt resource value: 0x7f060011
			public const int common_android_wear_update_text = 2131099665;
			
			// aapt resource value: 0x7f06000f
			public const int common_android_wear_update_title = 2131099663;
			
			// aapt resource value: 0x7f06001f
			public const int common_google_play_services_api_unavailable_text = 2131099679;
			
			// aapt resource value: 0x7f06000d
			public const int common_google_play_services_enable_button = 2131099661;
			
			// aapt resource value: 0x7f06000c
			public const int common_google_play_services_enable_text = 2131099660;
			
			// aapt resource value: 0x7f06000b
			public const int common_google_play_services_enable_title = 2131099659;
			
			// aapt resource value: 0x7f060006
			public const int common_google_play_services_error_notification_requested_by_msg = 2131099654;
			
			// aapt resource value: 0x7f06000a
			public const int common_google_play_services_install_button = 2131099658;
			
			// aapt resource value: 0x7f060008
			public const int common_google_play_services_install_text_phone = 2131099656;
			
			// aapt resource value: 0x7f060009
			public const int common_google_play_services_install_text_tablet = 2131099657;
			
			// aapt resource value: 0x7f060007
			public const int common_google_play_services_install_title = 2131099655;
			
			// aapt resource value: 0x7f060017
			public const int common_google_play_services_invalid_account_text = 2131099671;
			
			// aapt resource value: 0x7f060016
			public const int common_google_play_services_invalid_account_title = 2131099670;
			
			// aapt resource value: 0x7f060005
			public const int common_google_play_services_needs_enabling_title = 2131099653;
			
			// aapt resource value: 0x7f060015
			public const int common_google_play_services_network_error_text = 2131099669;
			
			// aapt resource value: 0x7f060014
			public const int common_google_play_services_network_error_title = 2131099668;
			
			// aapt resource value: 0x7f060003
			public const int common_google_play_services_notification_needs_update_title = 2131099651;
			
			// aapt resource value: 0x7f060002
			public const int common_google_play_services_notification_ticker = 2131099650;
			
			// aapt resource value: 0x7f060021
			public const int common_google_play_services_sign_in_failed_text = 2131099681;
			
			// aapt resource value: 0x7f060020
			public const int common_google_play_services_sign_in_failed_title = 2131099680;
			
			// aapt resource value: 0x7f060018
			public const int common_google_play_services_unknown_issue = 2131099672;
			
			// aapt resource value: 0x7f06001a
			public const int common_google_play_services_unsupported_text = 2131099674;
			
			// aapt resource value: 0x7f060019
			public const int common_google_play_services_unsupported_title = 2131099673;
			
			// aapt resource value: 0x7f06001b
			public const int common_google_play_services_update_button = 2131099675;
			
			// aapt resource value: 0x7f060010
			public const int common_google_play_services_update_text = 2131099664;
			
			// aapt resource value: 0x7f06000e
			public const int common_google_play_services_update_title = 2131099662;
			
			// aapt resource value: 0x7f060013
			public const int common_google_play_services_updating_text = 2131099667;
			
			// aapt resource value: 0x7f060012
			public const int common_google_play_services_updating_title = 2131099666;
			
			// aapt resource value: 0x7f06001e
			public const int common_open_on_phone = 2131099678;
			
			// aapt resource value: 0x7f06001c
			public const int common_signin_button_text = 2131099676;
			
			// aapt resource value: 0x7f06001d
			public const int common_signin_button_text_long = 2131099677;
			
			// aapt resource value: 0x7f060024
			public const int library_name = 2131099684;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public class Style {
			
			// aapt resource value: 0x7f090002
			public const int App_ActionBar = 2131296258;
			
			// aapt resource value: 0x7f090003
			public const int App_ActionBar_ProgressBar = 2131296259;
			
			// aapt resource value: 0x7f090004
			public const int App_ActionBar_TitleTextStyle = 2131296260;
			
			// aapt resource value: 0x7f090005
			public const int App_ActionButton_Overflow = 2131296261;
			
			// aapt resource value: 0x7f090000
			public const int App_Theme = 2131296256;
			
			// aapt resource value: 0x7f090001
			public const int App_Theme_Splash = 2131296257;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
		
		public class Styleable {
			
			public static int[] LoadingImageView = new int[] {
					2130771968,
					2130771969,
					2130771970};
			
			// aapt resource value: 2
			public const int LoadingImageView_circleCrop = 2;
			
			// aapt resource value: 1
			public const int LoadingImageView_imageAspectRatio = 1;
			
			// aapt resource value: 0
			public const int LoadingImageView_imageAspectRatioAdjust = 0;
			
			static Styleable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable() {
			}
		}
	}
}
#pragma warning restore 1591
