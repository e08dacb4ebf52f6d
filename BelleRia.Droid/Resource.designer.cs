#pragma warning disable 1591

namespace BelleRia.Droid {
    
    
    public partial class Resource {
        
        public partial class Drawable {
            
            public const int abc_ab_share_pack_mtrl_alpha = 2131165190;
            
            public const int abc_action_bar_item_background_material = 2131165191;
            
            public const int abc_btn_borderless_material = 2131165192;
            
            public const int abc_btn_check_material = 2131165193;
            
            public const int abc_btn_check_material_anim = 2131165194;
            
            public const int abc_btn_check_to_on_mtrl_000 = 2131165195;
            
            public const int abc_btn_check_to_on_mtrl_015 = 2131165196;
            
            public const int abc_btn_colored_material = 2131165197;
            
            public const int abc_btn_default_mtrl_shape = 2131165198;
            
            public const int abc_btn_radio_material = 2131165199;
            
            public const int abc_btn_radio_material_anim = 2131165200;
            
            public const int abc_btn_radio_to_on_mtrl_000 = 2131165201;
            
            public const int abc_btn_radio_to_on_mtrl_015 = 2131165202;
            
            public const int abc_btn_switch_to_on_mtrl_00001 = 2131165203;
            
            public const int abc_btn_switch_to_on_mtrl_00012 = 2131165204;
            
            public const int abc_cab_background_internal_bg = 2131165205;
            
            public const int abc_cab_background_top_material = 2131165206;
            
            public const int abc_cab_background_top_mtrl_alpha = 2131165207;
            
            public const int abc_control_background_material = 2131165208;
            
            public const int abc_dialog_material_background = 2131165209;
            
            public const int abc_edit_text_material = 2131165210;
            
            public const int abc_ic_ab_back_material = 2131165211;
            
            public const int abc_ic_arrow_drop_right_black_24dp = 2131165212;
            
            public const int abc_ic_clear_material = 2131165213;
            
            public const int abc_ic_commit_search_api_mtrl_alpha = 2131165214;
            
            public const int abc_ic_go_search_api_material = 2131165215;
            
            public const int abc_ic_menu_copy_mtrl_am_alpha = 2131165216;
            
            public const int abc_ic_menu_cut_mtrl_alpha = 2131165217;
            
            public const int abc_ic_menu_overflow_material = 2131165218;
            
            public const int abc_ic_menu_paste_mtrl_am_alpha = 2131165219;
            
            public const int abc_ic_menu_selectall_mtrl_alpha = 2131165220;
            
            public const int abc_ic_menu_share_mtrl_alpha = 2131165221;
            
            public const int abc_ic_search_api_material = 2131165222;
            
            public const int abc_ic_star_black_16dp = 2131165223;
            
            public const int abc_ic_star_black_36dp = 2131165224;
            
            public const int abc_ic_star_black_48dp = 2131165225;
            
            public const int abc_ic_star_half_black_16dp = 2131165226;
            
            public const int abc_ic_star_half_black_36dp = 2131165227;
            
            public const int abc_ic_star_half_black_48dp = 2131165228;
            
            public const int abc_ic_voice_search_api_material = 2131165229;
            
            public const int abc_item_background_holo_dark = 2131165230;
            
            public const int abc_item_background_holo_light = 2131165231;
            
            public const int abc_list_divider_material = 2131165232;
            
            public const int abc_list_divider_mtrl_alpha = 2131165233;
            
            public const int abc_list_focused_holo = 2131165234;
            
            public const int abc_list_longpressed_holo = 2131165235;
            
            public const int abc_list_pressed_holo_dark = 2131165236;
            
            public const int abc_list_pressed_holo_light = 2131165237;
            
            public const int abc_list_selector_background_transition_holo_dark = 2131165238;
            
            public const int abc_list_selector_background_transition_holo_light = 2131165239;
            
            public const int abc_list_selector_disabled_holo_dark = 2131165240;
            
            public const int abc_list_selector_disabled_holo_light = 2131165241;
            
            public const int abc_list_selector_holo_dark = 2131165242;
            
            public const int abc_list_selector_holo_light = 2131165243;
            
            public const int abc_menu_hardkey_panel_mtrl_mult = 2131165244;
            
            public const int abc_popup_background_mtrl_mult = 2131165245;
            
            public const int abc_ratingbar_indicator_material = 2131165246;
            
            public const int abc_ratingbar_material = 2131165247;
            
            public const int abc_ratingbar_small_material = 2131165248;
            
            public const int abc_scrubber_control_off_mtrl_alpha = 2131165249;
            
            public const int abc_scrubber_control_to_pressed_mtrl_000 = 2131165250;
            
            public const int abc_scrubber_control_to_pressed_mtrl_005 = 2131165251;
            
            public const int abc_scrubber_primary_mtrl_alpha = 2131165252;
            
            public const int abc_scrubber_track_mtrl_alpha = 2131165253;
            
            public const int abc_seekbar_thumb_material = 2131165254;
            
            public const int abc_seekbar_tick_mark_material = 2131165255;
            
            public const int abc_seekbar_track_material = 2131165256;
            
            public const int abc_spinner_mtrl_am_alpha = 2131165257;
            
            public const int abc_spinner_textfield_background_material = 2131165258;
            
            public const int abc_switch_thumb_material = 2131165259;
            
            public const int abc_switch_track_mtrl_alpha = 2131165260;
            
            public const int abc_tab_indicator_material = 2131165261;
            
            public const int abc_tab_indicator_mtrl_alpha = 2131165262;
            
            public const int abc_textfield_activated_mtrl_alpha = 2131165270;
            
            public const int abc_textfield_default_mtrl_alpha = 2131165271;
            
            public const int abc_textfield_search_activated_mtrl_alpha = 2131165272;
            
            public const int abc_textfield_search_default_mtrl_alpha = 2131165273;
            
            public const int abc_textfield_search_material = 2131165274;
            
            public const int abc_text_cursor_material = 2131165263;
            
            public const int abc_text_select_handle_left_mtrl_dark = 2131165264;
            
            public const int abc_text_select_handle_left_mtrl_light = 2131165265;
            
            public const int abc_text_select_handle_middle_mtrl_dark = 2131165266;
            
            public const int abc_text_select_handle_middle_mtrl_light = 2131165267;
            
            public const int abc_text_select_handle_right_mtrl_dark = 2131165268;
            
            public const int abc_text_select_handle_right_mtrl_light = 2131165269;
            
            public const int abc_vector_test = 2131165275;
            
            public const int about_1 = 2131165276;
            
            public const int about_2 = 2131165277;
            
            public const int avd_hide_password = 2131165278;
            
            public const int avd_show_password = 2131165279;
            
            public const int btn_checkbox_checked_mtrl = 2131165280;
            
            public const int btn_checkbox_checked_to_unchecked_mtrl_animation = 2131165281;
            
            public const int btn_checkbox_unchecked_mtrl = 2131165282;
            
            public const int btn_checkbox_unchecked_to_checked_mtrl_animation = 2131165283;
            
            public const int btn_player_start_normal = 2131165284;
            
            public const int btn_player_start_normal_2x = 2131165285;
            
            public const int btn_player_start_normal_3x = 2131165286;
            
            public const int btn_player_start_tapped = 2131165287;
            
            public const int btn_player_start_tapped_2x = 2131165288;
            
            public const int btn_player_start_tapped_3x = 2131165289;
            
            public const int btn_player_stop_normal = 2131165290;
            
            public const int btn_player_stop_normal_2x = 2131165291;
            
            public const int btn_player_stop_normal_3x = 2131165292;
            
            public const int btn_player_stop_tapped = 2131165293;
            
            public const int btn_player_stop_tapped_2x = 2131165294;
            
            public const int btn_player_stop_tapped_3x = 2131165295;
            
            public const int btn_radio_off_mtrl = 2131165296;
            
            public const int btn_radio_off_to_on_mtrl_animation = 2131165297;
            
            public const int btn_radio_on_mtrl = 2131165298;
            
            public const int btn_radio_on_to_off_mtrl_animation = 2131165299;
            
            public const int btn_reset2_normal = 2131165300;
            
            public const int btn_reset2_normal_2x = 2131165301;
            
            public const int btn_reset2_normal_3x = 2131165302;
            
            public const int btn_reset2_tapped = 2131165303;
            
            public const int btn_reset2_tapped_2x = 2131165304;
            
            public const int btn_reset2_tapped_3x = 2131165305;
            
            public const int btn_save_normal = 2131165306;
            
            public const int btn_save_normal_2x = 2131165307;
            
            public const int btn_save_normal_3x = 2131165308;
            
            public const int btn_save_tapped = 2131165309;
            
            public const int btn_save_tapped_2x = 2131165310;
            
            public const int btn_save_tapped_3x = 2131165311;
            
            public const int btn_settings_low_high_low_active_high_deactive = 2131165312;
            
            public const int btn_settings_low_high_low_active_high_deactive_2x = 2131165313;
            
            public const int btn_settings_low_high_low_active_high_deactive_3x = 2131165314;
            
            public const int btn_settings_low_high_low_deactive_high_active = 2131165315;
            
            public const int btn_settings_low_high_low_deactive_high_active_2x = 2131165316;
            
            public const int btn_settings_low_high_low_deactive_high_active_3x = 2131165317;
            
            public const int btn_training_player_background = 2131165324;
            
            public const int btn_training_player_background_2x = 2131165325;
            
            public const int btn_training_player_background_3x = 2131165326;
            
            public const int btn_training_player_back_normal = 2131165318;
            
            public const int btn_training_player_back_normal_2x = 2131165319;
            
            public const int btn_training_player_back_normal_3x = 2131165320;
            
            public const int btn_training_player_back_tapped = 2131165321;
            
            public const int btn_training_player_back_tapped_2x = 2131165322;
            
            public const int btn_training_player_back_tapped_3x = 2131165323;
            
            public const int btn_training_player_forward_normal = 2131165327;
            
            public const int btn_training_player_forward_normal_2x = 2131165328;
            
            public const int btn_training_player_forward_normal_3x = 2131165329;
            
            public const int btn_training_player_forward_tapped = 2131165330;
            
            public const int btn_training_player_forward_tapped_2x = 2131165331;
            
            public const int btn_training_player_forward_tapped_3x = 2131165332;
            
            public const int btn_training_player_stop_normal = 2131165333;
            
            public const int btn_training_player_stop_normal_2x = 2131165334;
            
            public const int btn_training_player_stop_normal_3x = 2131165335;
            
            public const int btn_training_player_stop_tapped = 2131165336;
            
            public const int btn_training_player_stop_tapped_2x = 2131165337;
            
            public const int btn_training_player_stop_tapped_3x = 2131165338;
            
            public const int design_bottom_navigation_item_background = 2131165339;
            
            public const int design_fab_background = 2131165340;
            
            public const int design_ic_visibility = 2131165341;
            
            public const int design_ic_visibility_off = 2131165342;
            
            public const int design_password_eye = 2131165343;
            
            public const int design_snackbar_background = 2131165344;
            
            public const int digicard_2x = 2131165345;
            
            public const int golf_icon_1024 = 2131165352;
            
            public const int Golf_Swing_1 = 2131165353;
            
            public const int Golf_Swing_1_2x = 2131165354;
            
            public const int Golf_Swing_1_3x = 2131165355;
            
            public const int Golf_Swing_2 = 2131165356;
            
            public const int Golf_Swing_2_2x = 2131165357;
            
            public const int Golf_Swing_2_3x = 2131165358;
            
            public const int Gol_Lifestyle_1 = 2131165346;
            
            public const int Gol_Lifestyle_1_2x = 2131165347;
            
            public const int Gol_Lifestyle_1_3x = 2131165348;
            
            public const int Gol_Lifestyle_2 = 2131165349;
            
            public const int Gol_Lifestyle_2_2x = 2131165350;
            
            public const int Gol_Lifestyle_2_3x = 2131165351;
            
            public const int icn_tabbar_active_remoteconrtrol = 2131165364;
            
            public const int icn_tabbar_active_remoteconrtrol_2x = 2131165365;
            
            public const int icn_tabbar_active_remoteconrtrol_3x = 2131165366;
            
            public const int icn_tabbar_active_settings = 2131165367;
            
            public const int icn_tabbar_active_settings_2x = 2131165368;
            
            public const int icn_tabbar_active_settings_3x = 2131165369;
            
            public const int icn_tabbar_active_training = 2131165370;
            
            public const int icn_tabbar_active_training_2x = 2131165371;
            
            public const int icn_tabbar_active_training_3x = 2131165372;
            
            public const int icn_tabbar_inactive_remotecontrol = 2131165373;
            
            public const int icn_tabbar_inactive_remotecontrol_2x = 2131165374;
            
            public const int icn_tabbar_inactive_remotecontrol_3x = 2131165375;
            
            public const int icn_tabbar_inactive_settings = 2131165376;
            
            public const int icn_tabbar_inactive_settings_2x = 2131165377;
            
            public const int icn_tabbar_inactive_settings_3x = 2131165378;
            
            public const int icn_tabbar_inactive_training = 2131165379;
            
            public const int icn_tabbar_inactive_training_2x = 2131165380;
            
            public const int icn_tabbar_inactive_training_3x = 2131165381;
            
            public const int Icon_20_2x = 2131165382;
            
            public const int Icon_20_3x = 2131165383;
            
            public const int Icon_29_2x = 2131165384;
            
            public const int Icon_29_3x = 2131165385;
            
            public const int Icon_40_2x = 2131165386;
            
            public const int Icon_40_3x = 2131165387;
            
            public const int Icon_60_2x = 2131165388;
            
            public const int Icon_60_3x = 2131165389;
            
            public const int ic_arrow_down_24dp = 2131165359;
            
            public const int ic_mtrl_checked_circle = 2131165360;
            
            public const int ic_mtrl_chip_checked_black = 2131165361;
            
            public const int ic_mtrl_chip_checked_circle = 2131165362;
            
            public const int ic_mtrl_chip_close_circle = 2131165363;
            
            public const int illust_pairing = 2131165390;
            
            public const int illust_pairing_2x = 2131165391;
            
            public const int illust_pairing_3x = 2131165392;
            
            public const int img_1x1_brack_2x = 2131165393;
            
            public const int material_ic_calendar_black_24dp = 2131165394;
            
            public const int material_ic_clear_black_24dp = 2131165395;
            
            public const int material_ic_edit_black_24dp = 2131165396;
            
            public const int material_ic_keyboard_arrow_left_black_24dp = 2131165397;
            
            public const int material_ic_keyboard_arrow_right_black_24dp = 2131165398;
            
            public const int material_ic_menu_arrow_down_black_24dp = 2131165399;
            
            public const int material_ic_menu_arrow_up_black_24dp = 2131165400;
            
            public const int mtrl_dialog_background = 2131165401;
            
            public const int mtrl_dropdown_arrow = 2131165402;
            
            public const int mtrl_ic_arrow_drop_down = 2131165403;
            
            public const int mtrl_ic_arrow_drop_up = 2131165404;
            
            public const int mtrl_ic_cancel = 2131165405;
            
            public const int mtrl_ic_error = 2131165406;
            
            public const int mtrl_popupmenu_background = 2131165407;
            
            public const int mtrl_popupmenu_background_dark = 2131165408;
            
            public const int mtrl_tabs_default_indicator = 2131165409;
            
            public const int navbar_BG = 2131165410;
            
            public const int navbar_BG_2x = 2131165411;
            
            public const int navbar_BG_3x = 2131165412;
            
            public const int navbar_mypage_bg = 2131165413;
            
            public const int navbar_mypage_bg_2x = 2131165414;
            
            public const int navbar_mypage_bg_3x = 2131165415;
            
            public const int navigation_empty_icon = 2131165416;
            
            public const int notification_action_background = 2131165417;
            
            public const int notification_bg = 2131165418;
            
            public const int notification_bg_low = 2131165419;
            
            public const int notification_bg_low_normal = 2131165420;
            
            public const int notification_bg_low_pressed = 2131165421;
            
            public const int notification_bg_normal = 2131165422;
            
            public const int notification_bg_normal_pressed = 2131165423;
            
            public const int notification_icon_background = 2131165424;
            
            public const int notification_template_icon_bg = 2131165425;
            
            public const int notification_template_icon_low_bg = 2131165426;
            
            public const int notification_tile_bg = 2131165427;
            
            public const int notify_panel_notification_icon_bg = 2131165428;
            
            public const int pppexplain1 = 2131165429;
            
            public const int pppexplain2 = 2131165430;
            
            public const int pppexplain3 = 2131165431;
            
            public const int pppExplain_2x = 2131165432;
            
            public const int preference_list_divider_material = 2131165433;
            
            public const int Prepare = 2131165434;
            
            public const int Prepare2 = 2131165435;
            
            public const int Prepare2_2x = 2131165436;
            
            public const int Prepare2_3x = 2131165437;
            
            public const int Prepare_2x = 2131165438;
            
            public const int Prepare_3x = 2131165439;
            
            public const int Recover = 2131165440;
            
            public const int Recover_2x = 2131165441;
            
            public const int Recover_3x = 2131165442;
            
            public const int remote_background = 2131165443;
            
            public const int remote_background_2x = 2131165444;
            
            public const int remote_background_3x = 2131165445;
            
            public const int splash = 2131165446;
            
            public const int splash_2x = 2131165447;
            
            public const int splash_3x = 2131165448;
            
            public const int test_custom_background = 2131165449;
            
            public const int thumbnail_locked = 2131165450;
            
            public const int title_logo = 2131165451;
            
            public const int title_logo_2x = 2131165452;
            
            public const int title_logo_3x = 2131165453;
            
            public const int tooltip_frame_dark = 2131165454;
            
            public const int tooltip_frame_light = 2131165455;
            
            public const int v_10_Foot_And_Ankle_Mobility_Tap_Right_Female = 2131165456;
            
            public const int v_10_Foot_And_Ankle_Mobility_Tap_Right_Male = 2131165457;
            
            public const int v_11_Foot_And_Ankle_Mobility_Tap_Left_Female = 2131165458;
            
            public const int v_11_Foot_And_Ankle_Mobility_Tap_Left_Male = 2131165459;
            
            public const int v_12_Squat_Matrix_Five_Foot_Positions_Female = 2131165460;
            
            public const int v_12_Squat_Matrix_Five_Foot_Positions_Male = 2131165461;
            
            public const int v_13_Right_3d_Hip_Mobility_Follow_Through_arm_Driver_Female = 2131165462;
            
            public const int v_13_Right_3d_Hip_Mobility_Follow_Through_arm_Driver_Male = 2131165463;
            
            public const int v_14_Left_3d_Hip_Mobility_Backswing_Arm_Driver_Female = 2131165464;
            
            public const int v_14_Left_3D_Hip_Mobility_Backswing_arm_Driver_Male = 2131165465;
            
            public const int v_15_Right_Thoracic_Spine_Matrix_Club_For_Balance_Female = 2131165466;
            
            public const int v_15_Right_Thoracic_Spine_Matrix_Club_For_Balance_Male = 2131165467;
            
            public const int v_16_Right_3D_Hip_Mobility_BL_Reaches_Female = 2131165468;
            
            public const int v_16_Right_3D_Hip_Mobility_BL_Reaches_Male = 2131165469;
            
            public const int v_17_Left_Thoracic_Spine_Matrix_Club_For_Balance_Female = 2131165470;
            
            public const int v_17_Left_Thoracic_Spine_Matrix_Club_For_Balance_Male = 2131165471;
            
            public const int v_18_Left_3D_Hip_Mobility_BL_Reaches_Female = 2131165472;
            
            public const int v_18_Left_3D_Hip_Mobility_BL_Reaches_Male = 2131165473;
            
            public const int v_19_Squat_Matrix_One_Backswing_Female = 2131165474;
            
            public const int v_19_Squat_Matrix_One_Backswing_Male = 2131165475;
            
            public const int v_20_Squat_matrix_One_backswing_Med_Ball_Female = 2131165476;
            
            public const int v_20_Squat_matrix_One_Backswing_Med_ball_Male = 2131165477;
            
            public const int v_21_Squat_Matrix_Two_Follow_Through_Female = 2131165478;
            
            public const int v_21_Squat_Matrix_Two_Follow_Through_Male = 2131165479;
            
            public const int v_22_Squat_matrix_Two_Follow_Through_Med_Ball_Female = 2131165480;
            
            public const int v_22_Squat_matrix_Two_Follow_Through_Med_Ball_Male = 2131165481;
            
            public const int v_23_Squat_Matrix_Three_Back_Swing_Female = 2131165482;
            
            public const int v_23_Squat_Matrix_Three_Back_Swing_Male = 2131165483;
            
            public const int v_24_Squat_Matrix_Three_Backswing_Med_ball_Female = 2131165484;
            
            public const int v_24_Squat_Matrix_Three_Backswing_Med_ball_Male = 2131165485;
            
            public const int v_25_Squat_Matrix_Four_With_Follow_Through_Female = 2131165486;
            
            public const int v_25_Squat_Matrix_Four_With_Follow_Through_Male = 2131165487;
            
            public const int v_26_Squat_Matrix_Four_Follow_Through_Med_Ball_Female = 2131165488;
            
            public const int v_26_Squat_Matrix_Four_Follow_Through_Med_Ball_Male = 2131165489;
            
            public const int v_27_Right_Foot_Right_Rotation_Lunge_Backswing_Female = 2131165490;
            
            public const int v_27_Right_Foot_Right_Rotation_Lunge_Backswing_Male = 2131165491;
            
            public const int v_28_Right_Foot_Right_Rotation_Lunge_Backswing_Med_Ball_Female = 2131165492;
            
            public const int v_28_Right_Foot_Right_Rotation_Lunge_Backswing_Med_Ball_Male = 2131165493;
            
            public const int v_29_Left_Foot_Right_Rotation_Lunge_With_Back_Swing_Female = 2131165494;
            
            public const int v_29_Left_Foot_Right_Rotation_Lunge_With_Back_Swing_Male = 2131165495;
            
            public const int v_30_Left_Foot_Right_Rotation_Lunge_Back_Swing_Med_Ball_Female = 2131165496;
            
            public const int v_30_Left_Foot_Right_Rotation_Lunge_Back_Swing_Med_Ball_Male = 2131165497;
            
            public const int v_31_Left_Foot_Left_Rotation_Lunge_With_Follow_Through_Female = 2131165498;
            
            public const int v_31_Left_Foot_Left_Rotation_Lunge_With_Follow_Through_Male = 2131165499;
            
            public const int v_32_Left_Foot_Left_Rotation_Lunge_Follow_Through_Med_Ball_Male = 2131165500;
            
            public const int v_32_Left_Foot_Left_Rotation_Lunge_With_Follow_Through_Med_Ball_Female = 2131165501;
            
            public const int v_33_Right_Foot_Left_Rotational_Lunge_With_Follow_Through_Female = 2131165502;
            
            public const int v_33_Right_Foot_Left_Rotational_Lunge_With_Follow_Through_Male = 2131165503;
            
            public const int v_34_Right_Foot_Left_Rotational_Lunge_Follow_Through_Med_Ball_Female = 2131165504;
            
            public const int v_34_Right_Foot_Left_Rotational_Lunge_With_Follow_Through_Med_Ball_Male = 2131165505;
            
            public const int v_35_Left_Foot_Right_Rotational_Tap_With_Back_Swing_Female = 2131165506;
            
            public const int v_35_Left_Foot_Right_Rotational_Tap_With_Back_Swing_Male = 2131165507;
            
            public const int v_36_Left_Foot_Right_Rotational_Reach_BackSwing_Club_Female = 2131165508;
            
            public const int v_36_Left_Foot_Right_Rotational_Reach_BackSwing_club_Male = 2131165509;
            
            public const int v_37_Right_Foot_Left_Rotational_Tap_Follow_Through_Female = 2131165510;
            
            public const int v_37_Right_Foot_Left_Rotational_Tap_Follow_Through_Male = 2131165511;
            
            public const int v_38_Right_Foot_Left_Rotational_Reach_Follow_Through_club_Female = 2131165512;
            
            public const int v_38_Right_Foot_Left_Rotational_Reach_Follow_Through_club_Male = 2131165513;
            
            public const int v_39_Right_Foot_Right_Rotational_Tap_With_Backswing_Female = 2131165514;
            
            public const int v_39_Right_Foot_Right_Rotational_Tap_With_Backswing_Male = 2131165515;
            
            public const int v_3_Modified_Swing_Rehearsal_Female = 2131165516;
            
            public const int v_3_Modified_Swing_Rehearsal_Male = 2131165517;
            
            public const int v_40_Right_Foot_Right_Rotational_Reach_Backswing_Club_Female = 2131165518;
            
            public const int v_40_Right_Foot_Right_Rotational_Reach_Backswing_club_Male = 2131165519;
            
            public const int v_41_Left_Foot_Left_Rotational_Tap_With_Follow_Through_Female = 2131165520;
            
            public const int v_41_Left_Foot_Left_Rotational_Tap_With_Follow_Through_Male = 2131165521;
            
            public const int v_42_Left_Foot_left_Rotation_reach_Follow_Through_Club_Female = 2131165522;
            
            public const int v_42_Left_Foot_left_Rotation_reach_Follow_Through_club_Male = 2131165523;
            
            public const int v_43_Anterior_Jump_To_Hop_Right_Leg_Back_Swing_Female = 2131165524;
            
            public const int v_43_Anterior_Jump_To_Hop_Right_Leg_Back_Swing_Male = 2131165525;
            
            public const int v_44_Anterior_Jump_To_Hop_Right_Leg_BackSwing_Med_Ball_Female = 2131165527;
            
            public const int v_44_Anterior_Jump_To_Hop_Right_Leg_Back_Swing_Med_Ball_Male = 2131165526;
            
            public const int v_45_Anterior_Jump_To_Hop_Left_Leg_Follow_Through_Female = 2131165528;
            
            public const int v_45_Anterior_Jump_To_Hop_Left_Leg_Follow_Through_Male = 2131165529;
            
            public const int v_46_Anterior_Jump_To_Hop_Left_Leg_Follow_Through_Med_Ball_Female = 2131165530;
            
            public const int v_46_Anterior_Jump_To_Hop_Left_Leg_Follow_Through_Med_Ball_Male = 2131165531;
            
            public const int v_47_Squat_Matrix_One_XXX_Club_Reaches_Anterior_Anterior_Lateral_Female = 2131165532;
            
            public const int v_47_Squat_Matrix_One_XXX_Club_Reaches_Anterior_Anterior_Lateral_Male = 2131165533;
            
            public const int v_48_Squat_Matrix_One_XXX_Anterior_Anterior_Lateral_Med_ball_Female = 2131165534;
            
            public const int v_48_Squat_Matrix_One_XXX_Anterior_Anterior_Lateral_Med_ball_Male = 2131165535;
            
            public const int v_49_Athletic_Plank_Matrix_Hip_Driver_Right_Rotation_Female_30_sec = 2131165536;
            
            public const int v_49_Athletic_Plank_Matrix_Hip_Driver_Right_Rotation_Male_30_sec = 2131165537;
            
            public const int v_4_Kneeling_Lat_Stretch_With_Foam_Roller_Left_Arm_Female = 2131165538;
            
            public const int v_4_Kneeling_Lat_Stretch_With_Foam_Roller_Right_Arm_Male = 2131165539;
            
            public const int v_50_Athletic_Plank_Matrix_Hip_driver_Right_Rotation_Female_60_sec = 2131165540;
            
            public const int v_50_Athletic_Plank_Matrix_hip_driver_Right_Rotation_Male_60_sec = 2131165541;
            
            public const int v_51_Squat_Matrix_One_RXX_Club_Reaches_Anterior_Anterior_Lateral_Female = 2131165542;
            
            public const int v_51_Squat_Matrix_One_RXX_Club_Reaches_Anterior_Anterior_Lateral_Male = 2131165543;
            
            public const int v_52_Squat_Matrix_One_RXX_Anterior_Anterior_Lateral_Medball_Male = 2131165544;
            
            public const int v_52_Squat_Matrix_One_RXX_Med_Ball_Anterior_Anterior_Lateral_Female = 2131165545;
            
            public const int v_53_Athletic_Plank_Matrix_Hip_Driver_Left_Rotation_Female_30_sec = 2131165546;
            
            public const int v_53_Athletic_Plank_Matrix_Hip_Driver_Left_Rotation_Male_30_sec = 2131165547;
            
            public const int v_54_Athletic_Plank_Matrix_Hip_driver_Left_Rotation_Female_60_sec = 2131165548;
            
            public const int v_54_Athletic_Plank_Matrix_Hip_driver_Left_Rotation_Male_60_sec = 2131165549;
            
            public const int v_55_Squat_Matrix_One_LXX_Club_Reaches_Anterior_Anterior_Lateral_Female = 2131165550;
            
            public const int v_55_Squat_Matrix_One_LXX_Club_Reaches_Anterior_Anterior_Lateral_Male = 2131165551;
            
            public const int v_56_Squat_Matrix_One_LXX_Med_Ball_Anterior_Anterior_Lateral_Female = 2131165552;
            
            public const int v_56_Squat_Matrix_One_LXX_Med_Ball_Anterior_Anterior_Lateral_Male = 2131165553;
            
            public const int v_57_Posterior_Chain_Reaction_Med_Ball_Right_Leg_Male = 2131165555;
            
            public const int v_57_Posterior_Chain_Reaction_Med_Ball__Right_Leg_Female = 2131165554;
            
            public const int v_58_Posterior_Chain_Reaction_Club_Reach_right_leg_Female = 2131165556;
            
            public const int v_58_Posterior_Chain_Reaction_club_Right_Leg_Reach_Male = 2131165557;
            
            public const int v_59_Posterior_Chain_Reaction_Club_Reach_Left_Leg_Female = 2131165558;
            
            public const int v_59_Posterior_Chain_Reaction_Club_Reach_Left_Leg_Male = 2131165559;
            
            public const int v_5_Kneeling_Lat_Stretch_with_foam_roller_Left_Arm_Female = 2131165560;
            
            public const int v_5_Kneeling_Lat_Stretch_With_Foam_Roller_Left_arm_Male = 2131165561;
            
            public const int v_60_Posterior_Chain_Reaction_Left_leg_Med_Ball_Female = 2131165562;
            
            public const int v_60_Posterior_Chain_Reaction_Left_leg_Med_Ball_Male = 2131165563;
            
            public const int v_61_1_to_5_Leg_Alternating_Reaches_Right_Female = 2131165564;
            
            public const int v_61_1_to_5_Leg_Alternating_Reaches_Right_Male = 2131165565;
            
            public const int v_62_Single_Leg_Balance_Alternating_Reaches_Right_Female = 2131165566;
            
            public const int v_62_Single_Leg_Balance_Alternating_Reaches_Right_Male = 2131165567;
            
            public const int v_63_1_to_5_Leg_Alternating_Reaches_Left_Female = 2131165568;
            
            public const int v_63_1_to_5_Leg_Alternating_Reaches_Left_Male = 2131165569;
            
            public const int v_64_Single_Leg_Balance_Alternating_Reaches_Left_Female = 2131165570;
            
            public const int v_64_Single_Leg_Balance_Alternating_Reaches_Left_Male = 2131165571;
            
            public const int v_65_Back_Bunker_Squat_Matrix_BackSwing_Club_Female = 2131165572;
            
            public const int v_65_Back_Bunker_Squat_Matrix_Backswing_club_Male = 2131165573;
            
            public const int v_66_Back_Bunker_Squat_Matrix_BackSwing_Med_Ball_Female = 2131165574;
            
            public const int v_66_Back_Bunker_Squat_Matrix_BackSwing_Med_Ball_Male = 2131165575;
            
            public const int v_67_Back_Bunker_Squat_Matrix_Follow_Through_Club_Female = 2131165576;
            
            public const int v_67_Back_Bunker_Squat_Matrix_Follow_Through_Club_Male = 2131165577;
            
            public const int v_68_Back_Bunker_Squat_Matrix_Follow_Through_MedBall_Female = 2131165579;
            
            public const int v_68_Back_Bunker_Squat_Matrix_Follow_Through_Med_Ball_Male = 2131165578;
            
            public const int v_69_Front_Bunker_Matrix_Backswing_Club_Female = 2131165581;
            
            public const int v_69_Front_Bunker_Matrix_Back_Swing_Club_Male = 2131165580;
            
            public const int v_6_3D_Hip_Mobility_Club_For_Balance_Right_Male = 2131165582;
            
            public const int v_6_Hip_3D_Hip_Mobility_Club_For_Balance_Right_Female = 2131165583;
            
            public const int v_70_Front_Bunker_Squat_Matrix_BackSwing_Med_Ball_Female = 2131165584;
            
            public const int v_70_Front_Bunker_Squat_Matrix_BackSwing_Med_Ball_Male = 2131165585;
            
            public const int v_71_Front_Bunker_Matrix_Backswing_Club_Female = 2131165587;
            
            public const int v_71_Front_Bunker_Matrix_Back_Swing_Club_Male = 2131165586;
            
            public const int v_71_Front_Bunker_Squat_Matrix_Follow_Through_Club_Female = 2131165588;
            
            public const int v_71_Front_Bunker_Squat_Matrix_Follow_Through_Club_Male = 2131165589;
            
            public const int v_72_Front_Bunker_Squat_Matrix_Follow_Through_Med_Ball_Female = 2131165590;
            
            public const int v_72_Front_Bunker_Squat_Matrix_Follow_Through_Med_Ball_Male = 2131165591;
            
            public const int v_73_Foam_Roll_Anterior_Shoulder_Right_Female = 2131165592;
            
            public const int v_73_Foam_Roll_Anterior_Shoulder_Right_Male = 2131165593;
            
            public const int v_74_Foam_Roll_Anterior_Shoulder_Left_Female = 2131165594;
            
            public const int v_74_Foam_Roll_Anterior_Shoulder_Left_Male = 2131165595;
            
            public const int v_75_Foam_Roll_Lateral_Hip_With_Rotation_Right_Female = 2131165596;
            
            public const int v_75_Foam_Roll_Lateral_Hip_With_Rotation_right_Male = 2131165597;
            
            public const int v_76_Foam_Roll_Lateral_Hip_With_Rotation_Left_Female = 2131165598;
            
            public const int v_76_Foam_Roll_Lateral_Hip_With_Rotation_Left_Male = 2131165599;
            
            public const int v_77_PF_Release_right_Female = 2131165600;
            
            public const int v_77_PF_Release_Right_Male = 2131165601;
            
            public const int v_78_PF_Release_Left_Female = 2131165602;
            
            public const int v_78_PF_Release_Left_Male = 2131165603;
            
            public const int v_79_Glute_Right_Foam_roller_Female = 2131165604;
            
            public const int v_79_Glute_Right_Foam_roller_Male = 2131165605;
            
            public const int v_7_3D_Hip_Mobility_Club_For_Balance_Left_Male = 2131165606;
            
            public const int v_7_Hip_3D_Mobility_Club_For_Balance_Left_Female = 2131165607;
            
            public const int v_80_Glute_Left_Foam_roller_Female = 2131165608;
            
            public const int v_80_Glute_Left_foam_roller_Male = 2131165609;
            
            public const int v_81_Quad_Massage_Flex_And_Extend_Female = 2131165610;
            
            public const int v_81_Quad_Massage_Flex_And_Extend_Male = 2131165611;
            
            public const int v_82_Lower_Back_With_Rotation_Right_Knee_Bent_Female = 2131165612;
            
            public const int v_82_Lower_Back_With_Rotation_Right_Knee_Bent_Male = 2131165613;
            
            public const int v_83_Lower_Back_With_Rotation_Left_Knee_Bent_Female = 2131165614;
            
            public const int v_83_Lower_Back_With_Rotation_Left_Knee_Bent_Male = 2131165615;
            
            public const int v_84_Calf_Massage_Roll_In_And_Out_Female = 2131165616;
            
            public const int v_84_Calf_Massage_Roll_In_And_Out_Male = 2131165617;
            
            public const int v_85_Calf_Massage_Foam_Roller_Right_Female = 2131165618;
            
            public const int v_85_Calf_Massage_Foam_Roller_Right_Male = 2131165619;
            
            public const int v_86_Calf_Massage_Foam_Roller_Left_Female = 2131165620;
            
            public const int v_86_Calf_Massage_Foam_Roller_Left_Male = 2131165621;
            
            public const int v_87_Lower_back_3D_Reaches_Female = 2131165622;
            
            public const int v_87_Lower_back_3D_Reaches_Male = 2131165623;
            
            public const int v_8_Single_Leg_Hamstring_With_Reaches_Right_Female = 2131165624;
            
            public const int v_8_Single_Leg_Hamstring_With_Reaches_Right_Male = 2131165625;
            
            public const int v_9_Single_Leg_Hamstring_With_Reaches_Left_Female = 2131165626;
            
            public const int v_9_Single_Leg_Hamstring_With_Reaches_Left_Male = 2131165627;
            
            public const int v_dummy_Female = 2131165628;
            
            public const int v_dummy_Male = 2131165629;
        }
    }
}
#pragma warning restore 1591
