-- The database the program talks to, in its plainest working form (PostgreSQL 15 + orafce standing in for Oracle).
-- Loaded by database/db.sh into a fresh database `evrilio` as the superuser; the objects belong to `evrilio`.

-- Oracle converts a bound string to the number or date the SQL compares it with, or stores it in.
CREATE CAST (text AS numeric) WITH INOUT AS IMPLICIT;
CREATE CAST (varchar AS numeric) WITH INOUT AS IMPLICIT;
CREATE CAST (text AS timestamp) WITH INOUT AS IMPLICIT;
CREATE CAST (text AS integer) WITH INOUT AS ASSIGNMENT;

SET ROLE evrilio;

-- Functions the SQL calls
CREATE FUNCTION sys_guid() RETURNS varchar LANGUAGE sql VOLATILE
  AS $$ SELECT upper(replace(gen_random_uuid()::text, '-', '')) $$;
CREATE FUNCTION to_char(text) RETURNS text LANGUAGE sql IMMUTABLE AS $$ SELECT $1 $$;
-- 'a,b,c' -> rows a, b, c (used as TABLE(STR2VARLIST(:IDLIST)))
CREATE FUNCTION str2varlist(text) RETURNS TABLE (column_value varchar) LANGUAGE sql IMMUTABLE
  AS $$ SELECT trim(v) FROM unnest(string_to_array($1, ',')) v WHERE trim(v) <> '' $$;
-- ADD_MONTHS(d, n) with a number n (e.g. ADD_MONTHS(SYSDATE, - :MONTHS), a bound string negated): orafce's takes an integer
CREATE FUNCTION add_months(timestamp, numeric) RETURNS timestamp LANGUAGE sql STABLE
  AS $$ SELECT oracle.add_months($1::timestamptz, trunc($2)::int) $$;
-- WMSYS.WM_CONCAT(x): the values joined by ',' (orafce has the plain WM_CONCAT, not under its Oracle owner)
CREATE SCHEMA wmsys;
CREATE FUNCTION wmsys.wm_concat_step(text, text) RETURNS text LANGUAGE sql IMMUTABLE
  AS $$ SELECT CASE WHEN $1 IS NULL THEN $2 WHEN $2 IS NULL THEN $1 ELSE $1 || ',' || $2 END $$;
CREATE AGGREGATE wmsys.wm_concat(text) (SFUNC = wmsys.wm_concat_step, STYPE = text);

-- Users, employees, departments, dealers (org)
CREATE TABLE t_eap_sys_user (
  user_id varchar PRIMARY KEY, user_name varchar, password varchar, emp_id varchar, org_id varchar, dlr_id varchar,
  dept_id varchar, user_type varchar, user_level varchar, user_desc varchar, login_name varchar, mobile varchar,
  enabled varchar DEFAULT '1', is_enable varchar DEFAULT '1', active_date timestamp, disable_date timestamp,
  creator varchar, created_date timestamp DEFAULT localtimestamp(0), modifier varchar,
  last_updated_date timestamp DEFAULT localtimestamp(0), update_control_id varchar, emp_name varchar);
CREATE TABLE t_mdm_org_employee (
  emp_id varchar PRIMARY KEY, emp_code varchar, emp_name varchar, user_id varchar, dlr_id varchar, dept_id varchar,
  station_id varchar, head_manager varchar, gender_code varchar, birth_date timestamp, mobile varchar, work_tel varchar,
  family_phone varchar, email varchar, fax varchar, zip varchar, person_addr varchar, native_place varchar,
  nation_code varchar, nationality_code varchar, marriaged_code varchar, degree_code varchar, degreepro varchar,
  school varchar, skill_special varchar, politics_code varchar, cred_type_code varchar, cred_no varchar, class varchar,
  employ_date timestamp, employ_type varchar, business_date timestamp, driver_date timestamp, is_driver varchar,
  second_man varchar, second_man_tel varchar, leave_date timestamp, is_frozen varchar DEFAULT '0',
  is_enable varchar DEFAULT '1', creator varchar, created_date timestamp DEFAULT localtimestamp(0), modifier varchar,
  last_updated_date timestamp DEFAULT localtimestamp(0), update_control_id varchar, dlr_code varchar, manage_role varchar, manager_account varchar, manager_password varchar, u_org_code varchar, u_org_id varchar, big_area_name varchar);
CREATE TABLE t_mdm_org_dept (
  dept_id varchar PRIMARY KEY, dept_code varchar, dept_name varchar, dept_desc varchar, parent_dept_id varchar,
  dlr_id varchar, link_id varchar, is_dlr_dept varchar, order_no numeric, is_enable varchar DEFAULT '1',
  creator varchar, created_date timestamp DEFAULT localtimestamp(0), modifier varchar,
  last_updated_date timestamp DEFAULT localtimestamp(0), update_control_id varchar, built_in varchar, car_brand_code varchar, dept_type varchar, org_id varchar, org_name varchar, org_code varchar, org_desc varchar, org_root_id varchar, parent_org_id varchar, org_order varchar, org_layer varchar, enabled varchar, org_type varchar, companyid varchar, parent_list varchar, warehouse_id varchar, user_id varchar);
CREATE TABLE t_mdm_org_station (
  station_id varchar PRIMARY KEY, station_code varchar, station_name varchar, dept_id varchar, link_id varchar,
  is_dlr_station varchar, is_dlr_dept varchar, is_center varchar, is_first_station varchar, is_interview varchar,
  is_pv_manager varchar, is_require_evaluate varchar, is_enable varchar DEFAULT '1', modifier varchar,
  last_updated_date timestamp DEFAULT localtimestamp(0), creator varchar, user_id varchar);
CREATE TABLE t_mdm_org_dlr (
  dlr_id varchar PRIMARY KEY, dlr_code varchar, dlr_short_name varchar, dlr_full_name varchar, dlr_en_name varchar,
  parent_dlr_id varchar, org_type varchar, dlr_type varchar, dlr_level varchar, dlr_status varchar, company_id varchar,
  car_brand_code varchar, province_id varchar, city_id varchar, county_id varchar, big_area_id varchar,
  small_area_id varchar, link_addr varchar, legal_person varchar, manager_name varchar, manager_tel varchar,
  sale_tel varchar, sale_fax varchar, service_tel varchar, service_fax varchar, pv_comp_code varchar,
  sap_dlr_id varchar, remark varchar, order_no numeric, is_enable varchar DEFAULT '1', creator varchar,
  created_date timestamp DEFAULT localtimestamp(0), modifier varchar,
  last_updated_date timestamp DEFAULT localtimestamp(0), update_control_id varchar, ai_dlr_code varchar, belong_module varchar, cap_dlr_code varchar, certificate_flag varchar, climate_status varchar, comp_type varchar, dlr_buss_date timestamp, dlr_name_old varchar, dlr_sort varchar, emission_standard varchar, guno varchar, link_dlr_id varchar, net_id varchar, online_flag varchar, online_time timestamp, p_dlr_code varchar, register_money numeric, s_dlr_code varchar, uc_dlr_code varchar, v_dlr_code varchar, init_date timestamp, comp_name varchar, wechat varchar, dlr_releation varchar, parent_org_id varchar, user_id varchar, admin_id varchar, is_update_org varchar, is_update_user varchar, is_update_emp varchar, is_start_monitor varchar, org_id varchar, u_org_code varchar, u_org_name varchar, releation_status varchar, sale_email varchar, zip varchar, email varchar, dlr_answer_code varchar, group_id varchar, phone varchar, big_area_order_no varchar, small_area_order_no varchar, link_order_id varchar, area_name varchar, big_area_name varchar, small_area_name varchar, province_name varchar, city_name varchar, small_car_type_code varchar, car_config_id varchar, car_config_code varchar, car_color_namecode varchar, lookup_value_name varchar);
CREATE TABLE t_mdm_car_brand (
  car_brand_code varchar PRIMARY KEY, car_brand_cn varchar, car_brand_en varchar, order_no numeric,
  is_enable varchar DEFAULT '1',
  update_control_id varchar);
CREATE TABLE t_cyvatra_sys_position (
  position_id varchar PRIMARY KEY, position_code varchar, position_name varchar, org_realation_type varchar,
  built_in varchar, is_enable varchar DEFAULT '1', creator varchar, created_date timestamp DEFAULT localtimestamp(0),
  modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0),
  column_value numeric, user_id varchar);

-- Lookups and value lists
CREATE TABLE t_cyvatra_lookup_type (
  lookup_type_code varchar PRIMARY KEY, lookup_type_name varchar, lookup_value_table varchar,
  is_enable varchar DEFAULT '1'
);
CREATE TABLE t_cyvatra_lookup_value (
  lookup_type_code varchar, lookup_type_name varchar, lookup_value_code varchar, lookup_value_name varchar,
  attribute1 varchar, attribute2 varchar, attribute3 varchar, attribute4 varchar, attribute5 varchar,
  order_no numeric, is_enable varchar DEFAULT '1', creator varchar, created_date timestamp DEFAULT localtimestamp(0),
  modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0), update_control_id varchar, sdp_user_id varchar);
CREATE TABLE t_eap_sys_values_list (
  dic_id varchar, dic_type varchar, dic_key varchar, dic_value varchar, enabled varchar DEFAULT '1', remark varchar,
  picture_name varchar);
CREATE FUNCTION f_db_getlookvalue(varchar, varchar, varchar) RETURNS varchar LANGUAGE sql STABLE
  AS $$ SELECT max(lookup_value_name) FROM t_cyvatra_lookup_value WHERE lookup_type_code = $1 AND lookup_value_code = $2 $$;
CREATE FUNCTION f_cyvatra_get_empname_by_userid(varchar) RETURNS varchar LANGUAGE sql STABLE
  AS $$ SELECT max(e.emp_name) FROM t_eap_sys_user u JOIN t_mdm_org_employee e ON e.emp_id = u.emp_id WHERE u.user_id = $1 $$;

-- Messages and announcements (notify)
CREATE TABLE t_cyvatra_sys_sending_msg (
  msg_id varchar PRIMARY KEY, msg_title varchar, msg_content varchar, sending_flag varchar, source_id varchar,
  dlr_id varchar, attribute1 varchar, creator varchar, created_date timestamp DEFAULT localtimestamp(0),
  modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0),
  title varchar, flag varchar, emp_id varchar);
CREATE TABLE t_cyvatra_sys_sending_msg_d (
  msg_send_id varchar, msg_id varchar, mgs_receiver varchar, receiver_type varchar, send_type varchar,
  is_delived varchar, dlr_id varchar, creator varchar, created_date timestamp DEFAULT localtimestamp(0),
  modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0), attribute1 varchar);
CREATE TABLE t_cyvatra_msg_pc (
  msg_id varchar, emp_id varchar, is_readed varchar DEFAULT '0', is_delived varchar, send_type varchar,
  created_date timestamp DEFAULT localtimestamp(0), last_updated_date timestamp DEFAULT localtimestamp(0)
);
CREATE TABLE t_cyvatra_sys_announcement (
  announcement_id varchar PRIMARY KEY, announ_title varchar, announ_content varchar, module_id varchar,
  bill_no varchar, attribute1 varchar, is_enable varchar DEFAULT '1', creator varchar,
  created_date timestamp DEFAULT localtimestamp(0), modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0)
);

-- System settings, files, logs
CREATE TABLE t_cyvatra_sys_info (
  parameter_code varchar, parameter_name varchar, parameter_value varchar, modle_subclass varchar, dlr_id varchar,
  car_brand_code varchar, attribute1 varchar, attribute2 varchar, attribute3 varchar, attribute4 varchar,
  attribute5 varchar, is_enable varchar DEFAULT '1', modifier varchar,
  last_updated_date timestamp DEFAULT localtimestamp(0), update_control_id varchar,
  sys_info_id varchar, business_modle varchar, remark varchar, creator varchar, created_date timestamp DEFAULT localtimestamp(0), sdp_org_id varchar, sdp_user_id varchar);
CREATE TABLE t_cyvatra_sys_file_upload_info (
  upload_id varchar PRIMARY KEY, scene_code varchar, link_code varchar, at_file_name varchar, file_src varchar,
  file_size varchar, upload_time timestamp, server_m_ipaddr varchar, server_m_port varchar, attribute1 varchar,
  attribute2 varchar, is_enable varchar DEFAULT '1', creator varchar, created_date timestamp DEFAULT localtimestamp(0), modifier varchar, update_control_id varchar, upload_emp varchar, file_real_name varchar);
CREATE TABLE t_db_sys_operation_log (id varchar, userid varchar, tablename varchar, content varchar, createdtime timestamp);
CREATE TABLE t_db_sys_error_log (id varchar, class varchar, method varchar, content varchar, createdtime timestamp);
CREATE TABLE t_cs_db_log (
  log_id numeric, log_code varchar, log_name varchar, log_desc varchar, log_flag varchar, creator varchar,
  beg_time timestamp, end_time timestamp
);
CREATE TABLE t_pa_db_log_inspect (
  log_inspect_id varchar, form_id varchar, form_name varchar, inspect_content varchar, remark varchar,
  creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp, update_control_id varchar
);

-- Further tables the common jobs (org, notify, files, settings, logs) read and write
CREATE TABLE t_cyvatra_db_weixin_set (appid varchar, appsecret varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, dlr_address varchar, dlr_code varchar, dlr_id varchar, dlr_phone varchar, is_delete varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, pay_account numeric, pay_safety_key varchar, privete_key varchar, remark varchar, update_control_id varchar, wechatcode varchar, wechatname varchar, wechattoken varchar, weixin_set_id varchar);
CREATE TABLE t_cyvatra_mdm_lookup_type (created_date timestamp DEFAULT localtimestamp(0), creator varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), lookup_type_code varchar, lookup_type_name varchar, lookup_value_table varchar, modifier varchar, update_control_id varchar);
CREATE TABLE t_cyvatra_refresh_config (category_name varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, period varchar, update_control_id varchar, id varchar);
CREATE TABLE t_cyvatra_running_his (attribute1 varchar, attribute2 varchar, attribute3 varchar, attribute4 varchar, attribute5 varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, exec_method varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, running_his_id varchar, update_control_id varchar);
CREATE TABLE t_cyvatra_running_log (attribute2 varchar, attribute3 varchar, attribute4 varchar, attribute5 varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, exec_exception varchar, exec_result varchar, exec_sta varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), method_user varchar, modifier varchar, running_id varchar, running_no varchar, update_control_id varchar, exec_start_time timestamp, exec_end_time timestamp, exec_info varchar, attribute1 varchar, remark varchar);
CREATE TABLE t_cyvatra_running_log_d (attribute1 varchar, attribute3 varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, exec_end_time timestamp, exec_info varchar, exec_start_time timestamp, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, remark varchar, running_no varchar, update_control_id varchar);
CREATE TABLE t_cyvatra_sys_autosend_config (config_code varchar, config_id varchar, config_name varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, module_code varchar, sended_times numeric, send_frequency varchar, send_time_span varchar, send_type varchar, sql_content varchar, update_control_id varchar);
CREATE TABLE t_cyvatra_sys_autosend_config_d (config_id varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, detail_id varchar, email varchar, emp_id varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), mobile varchar, modifier varchar, receiver varchar, update_control_id varchar);
CREATE TABLE t_cyvatra_sys_autosend_log (config_id varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, detail_id varchar, email varchar, emp_id varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), mobile varchar, modifier varchar, receiver varchar, send_content varchar, send_log_id varchar, send_time timestamp, status varchar, update_control_id varchar, upload_id varchar);
CREATE TABLE t_cyvatra_sys_download_log (created_date timestamp DEFAULT localtimestamp(0), creator varchar, download_log_id varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, update_control_id varchar, upload_id varchar);
CREATE TABLE t_cyvatra_sys_emp_send_info (created_date timestamp DEFAULT localtimestamp(0), creator varchar, emp_id varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, rec_email varchar, rec_mobile varchar, update_control_id varchar, mobile varchar);
CREATE TABLE t_cyvatra_sys_file_addr (attribute2 varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, dic_key varchar, dic_type varchar, dic_value varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), link_module varchar, modifier varchar, org_type varchar, scene_code varchar, server_m_code varchar, server_m_id varchar, server_m_ipaddr varchar, server_m_name varchar, server_m_pawd varchar, server_m_port varchar, server_m_user varchar, update_control_id varchar, user_id varchar);
CREATE TABLE t_cyvatra_sys_file_upload_scene (attribute2 varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, is_brand_file varchar, is_date_file varchar, is_enable varchar DEFAULT '1', is_org_file varchar, last_updated_date timestamp DEFAULT localtimestamp(0), link_module varchar, modifier varchar, org_type varchar, scene_catalog varchar, scene_code varchar, scene_id varchar, scene_name varchar, server_m_code varchar, server_m_id varchar, update_control_id varchar, user_id varchar);
CREATE TABLE t_cyvatra_sys_info_log (attribute1 varchar, attribute2 varchar, attribute3 varchar, attribute4 varchar, attribute5 varchar, business_modle varchar, car_brand_code varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, dlr_id varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, modle_subclass varchar, parameter_code varchar, parameter_name varchar, parameter_value varchar, remark varchar, sdp_org_id varchar, sdp_user_id varchar, sys_info_id varchar, sys_info_log_id varchar, update_control_id varchar);
CREATE TABLE t_cyvatra_sys_msg_module (belongto_code varchar, content_module varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, module_code varchar, module_id varchar, module_name varchar, title_module varchar, update_control_id varchar, user_id varchar);
CREATE TABLE t_cyvatra_sys_position_detail (created_date timestamp DEFAULT localtimestamp(0), creator varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, position_code varchar, position_detail_id varchar, position_id varchar, station_code varchar, station_id varchar, update_control_id varchar);
CREATE TABLE t_cyvatra_sys_scene_setting (attribute1 varchar, belongto varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), link_id varchar, lookup_type_code varchar, lookup_value_code varchar, lookup_value_name varchar, modifier varchar, org_id varchar, scene_code varchar, scene_desc varchar, scene_id varchar, send_type varchar, update_control_id varchar, type varchar, belong varchar, userid varchar);
CREATE TABLE t_cyvatra_sys_scene_setting_d (attribute1 varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, receiver varchar, receiver_type varchar, receive_obj varchar, scene_detail_id varchar, update_control_id varchar);
CREATE TABLE t_cyvatra_sys_sendding_rel (announcement_id varchar, attribute1 varchar, bill_no varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, emp_id varchar, form_id varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, module_id varchar, sending_link_id varchar, send_type varchar, update_control_id varchar, module_rel_id varchar);
CREATE TABLE t_cyvatra_sys_sending_account (attribute1 varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, org_code varchar, org_name varchar, org_type varchar, send_acc_id varchar, server_ip_addr varchar, server_port varchar, update_control_id varchar, user_name varchar, user_password varchar, user_id varchar, org_id varchar);
CREATE TABLE t_cyvatra_sys_sending_custom (announcement_id varchar, attribute1 varchar, attribute2 varchar, attribute3 varchar, bill_no varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, emp_id varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, module_id varchar, rec_mobile varchar, sending_link_id varchar, send_type varchar, send_user_id varchar, update_control_id varchar);
CREATE TABLE t_cyvatra_version_annoucement (attribute1 varchar, attribute2 varchar, belong_module varchar, content_after varchar, content_before varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, remark varchar, unique_id varchar, update_control_id varchar, version_no varchar, module varchar, menu varchar, module_name varchar);
CREATE TABLE t_cyvatra_wxpay_record (amount numeric, attach_data varchar, begin_time timestamp, busi_no varchar, busi_type varchar, content varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, dlr_cust_no varchar, dlr_id varchar, dlr_wei_account varchar, gathering_order varchar, gathering_order_code varchar, is_enable varchar DEFAULT '1', jsonqrcode varchar, last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, status varchar, unique_id varchar, update_control_id varchar, wei_no varchar, vin varchar, wei_account varchar);
CREATE TABLE t_cyvatra_wxpay_wastebook (amount numeric, attach_data varchar, busi_no varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, end_time timestamp, feetype varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), lookup_type_code varchar, modifier varchar, pay_no varchar, status varchar, update_control_id varchar, wastebook_id varchar, wei_account varchar, ip varchar);
CREATE TABLE t_eap_sys_form_function (created_date timestamp DEFAULT localtimestamp(0), creator varchar, form_id varchar, function_code varchar, function_id varchar, function_name varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, update_control_id varchar);
CREATE TABLE t_eap_sys_menu (config_function varchar, config_id varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, enabled varchar, form_id varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), menu_code varchar, menu_id varchar, menu_name varchar, menu_order varchar, menu_type varchar, modifier varchar, parent_menu_id varchar, role_id varchar, update_control_id varchar, user_id varchar);
CREATE TABLE t_eap_sys_organization (admin_id varchar, attribute1 varchar, companyid varchar, created_by varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, emp_id varchar, enabled varchar, is_enable varchar DEFAULT '1', last_updated_by varchar, last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, org_code varchar, org_desc varchar, org_id varchar, org_layer varchar, org_name varchar, org_order varchar, org_realation_id varchar, org_tree_id varchar, org_type varchar, parent_org_id varchar, parent_org_id_list varchar, parent_org_realation_id varchar, parent_org_type varchar, update_control_id varchar, warehouse_id varchar, group_code varchar, parent_org_rel_id varchar, supplier_code varchar, supplier_id varchar, warehouse_org_code varchar, warehouse_org_id varchar);
CREATE TABLE t_eap_sys_organization_real (attribute1 varchar, companyid varchar, created_by varchar, created_date timestamp DEFAULT localtimestamp(0), created_time timestamp, creator varchar, dept_code varchar, dept_name varchar, enabled varchar, is_enable varchar DEFAULT '1', last_updated_by varchar, last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, org_code varchar, org_desc varchar, org_id varchar, org_name varchar, org_realation_id varchar, org_realation_type varchar, org_type varchar, parent_org_realation_id varchar, update_control_id varchar, group_code varchar, parent_dept_id varchar, supplier_code varchar, supplier_id varchar);
CREATE TABLE t_eap_sys_role (created_by varchar, created_date timestamp DEFAULT localtimestamp(0), created_time timestamp, creator varchar, dept_id varchar, enabled varchar, is_enable varchar DEFAULT '1', last_updated_by varchar, last_updated_date timestamp DEFAULT localtimestamp(0), last_updated_time timestamp, modifier varchar, role_code varchar, role_desc varchar, role_id varchar, role_name varchar, update_control_id varchar, user_id varchar, org_type varchar);
CREATE TABLE t_eap_sys_role_org (created_by varchar, created_date timestamp DEFAULT localtimestamp(0), created_time timestamp, creator varchar, enabled varchar, is_enable varchar DEFAULT '1', last_updated_by varchar, last_updated_date timestamp DEFAULT localtimestamp(0), last_updated_time timestamp, modifier varchar, org_realation_id varchar, org_realation_type varchar, role_id varchar, role_org_id varchar, role_org_type varchar, update_control_id varchar, user_id varchar);
CREATE TABLE t_eap_sys_role_priv (created_date timestamp DEFAULT localtimestamp(0), creator varchar, form_id varchar, function_code varchar, function_id varchar, function_name varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), menu_id varchar, menu_l varchar, menu_name varchar, modifier varchar, object_id varchar, object_type varchar, role_id varchar, table_id varchar, update_control_id varchar);
CREATE TABLE t_eap_sys_role_user (created_date timestamp DEFAULT localtimestamp(0), creator varchar, form_id varchar, group_name varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), menu_id varchar, menu_name varchar, menu_order varchar, modifier varchar, org_real_id varchar, parent_menu_id varchar, role_id varchar, table_id varchar, update_control_id varchar, user_id varchar, group_code varchar, group_tel varchar, email varchar, addr varchar, group_desc varchar, group_id varchar, supplier_desc varchar, car_brand_code varchar, enabled varchar, supplier_code varchar, warehouse_org_desc varchar, warehouse_org_code varchar);
CREATE TABLE t_mdm_dlr_cust_info (created_date timestamp DEFAULT localtimestamp(0), creator varchar, cust_name varchar, dlr_cust_no varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, update_control_id varchar, cust_class_code varchar, dlr_code varchar, dlr_id varchar, cust_source_code varchar, cust_full_name varchar, cred_no varchar, addr_province varchar, addr_city varchar, addr_county varchar, addr_street varchar, sec_dlr_code varchar, cust_no varchar, hold_car_type_code varchar, nation_code varchar, gender_code varchar, cred_type_code varchar, cred_type_name varchar, birth_date timestamp, is_carower varchar, is_conv varchar, is_member varchar, remark varchar, sec_dlr_id varchar, is_vip varchar, id_card_path varchar, drive_card_path varchar, driving_card_path varchar, fresh_level varchar, class_level varchar, virt_dlr_code varchar);
CREATE TABLE t_mdm_emp_warehouse_rel (created_date timestamp DEFAULT localtimestamp(0), creator varchar, emp_id varchar, emp_warehouse_id varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, org_id varchar, update_control_id varchar, warehouse_id varchar, dlr_code varchar, emp_code varchar, emp_name varchar, birth_date timestamp, work_tel varchar, mobile varchar, gender_code varchar, degree_code varchar, person_addr varchar, zip varchar, email varchar, fax varchar, nationality_code varchar, marriaged_code varchar, native_place varchar, school varchar, degreepro varchar, family_phone varchar, second_man varchar, second_man_tel varchar, driver_date timestamp, nation_code varchar, business_date timestamp, employ_date timestamp, is_driver varchar, employ_type varchar, politics_code varchar, cred_type_code varchar, cred_no varchar, class varchar, dlr_id varchar, head_id varchar, leave_date timestamp, position_id varchar, is_frozen varchar, org_name varchar, org_code varchar, org_desc varchar, org_root_id varchar, parent_dept_id varchar);
CREATE TABLE t_mdm_org_account (created_date timestamp DEFAULT localtimestamp(0), creator varchar, dept_id varchar, emp_id varchar, end_time timestamp, is_dlr_station varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), login_id varchar, login_name varchar, modifier varchar, org_code varchar, org_id varchar, password varchar, start_time timestamp, update_control_id varchar, user_id varchar, user_level varchar, user_name varchar, user_type varchar, manager_account varchar, manager_password varchar, dlr_code varchar, dlr_short_name varchar, parent_dlr_id varchar, register_money numeric, dlr_level varchar, link_addr varchar, area_id varchar, big_area_id varchar, small_area_id varchar, province_id varchar, city_id varchar, county_id varchar, online_time timestamp, online_flag varchar, car_brand_code varchar, org_type varchar, dlr_flag_status varchar, link_dlr_id varchar, emission_standard varchar, belong_module varchar, climate_status varchar, certificate_flag varchar, guno varchar, dlr_name_old varchar, dlr_buss_date timestamp, dlr_en_name varchar, dlr_full_name varchar, enabled varchar, bbsuser_account varchar);
CREATE TABLE t_mdm_org_big_area (area_id varchar, big_area_code varchar, big_area_id varchar, big_area_name varchar, car_brand varchar, car_brand_code varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, order_no numeric, small_area_code varchar, small_area_id varchar, small_area_name varchar, update_control_id varchar, org_name varchar, link_id varchar, dlr_id varchar, emp_name varchar, emp_id varchar);
CREATE TABLE t_mdm_org_brand_r (car_brand_code varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, emp_id varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), link_id varchar, login_id varchar, modifier varchar, org_code varchar, org_id varchar, org_name varchar, relation_id varchar, relation_type varchar, remark varchar, update_control_id varchar, user_level varchar, user_type varchar);
CREATE TABLE t_mdm_org_city (city_code varchar, city_id varchar, city_level varchar, city_name varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, order_no numeric, province_id varchar, small_area_id varchar, update_control_id varchar);
CREATE TABLE t_mdm_org_community (city_id varchar, county_code varchar, county_id varchar, county_name varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, update_control_id varchar);
CREATE TABLE t_mdm_org_dlr_service_info (car_license_firstsect varchar, companyid varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, dlr_id varchar, is_enable varchar DEFAULT '1', is_sendfinishsms varchar, last_updated_date timestamp DEFAULT localtimestamp(0), link_id varchar, modifier varchar, org_name varchar, org_tree_id varchar, parent_org_tree_id varchar, tree_type varchar, update_control_id varchar);
CREATE TABLE t_mdm_org_dlr_sort (belong_id varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, dlr_id varchar, dlr_sort_id varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), link_id varchar, modifier varchar, module_code varchar, order_no numeric, org_belong_type varchar, org_code varchar, org_name varchar, parent_org_tree_id varchar, remark varchar, update_control_id varchar, tree_type varchar);
CREATE TABLE t_mdm_org_employee_br (belong_module varchar, car_brand_code varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, emp_id varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, station_id varchar, station_type varchar, update_control_id varchar, user_name varchar);
CREATE TABLE t_mdm_org_employee_station (belong_module varchar, car_brand_code varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, dlr_id varchar, emp_id varchar, emp_station_id varchar, head_manager varchar, is_enable varchar DEFAULT '1', is_frozen varchar, last_updated_date timestamp DEFAULT localtimestamp(0), leave_date timestamp, modifier varchar, sdp_org_id varchar, sdp_user_id varchar, station_id varchar, station_type varchar, update_control_id varchar);
CREATE TABLE t_mdm_org_group (addr varchar, addr_street varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, dlr_id varchar, email varchar, group_id varchar, group_name varchar, group_tel varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, principal_name varchar, remark varchar, team_code varchar, update_control_id varchar, user_id varchar, group_code varchar);
CREATE TABLE t_mdm_org_group_area (created_date timestamp DEFAULT localtimestamp(0), creator varchar, dlr_id varchar, group_area_id varchar, group_area_name varchar, group_id varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, remark varchar, update_control_id varchar, dlr_list varchar);
CREATE TABLE t_mdm_org_group_area_d (addr varchar, addr_street varchar, area_dlr_id varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, dlr_id varchar, email varchar, group_area_id varchar, group_area_name varchar, group_id varchar, group_name varchar, group_tel varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, remark varchar, team_code varchar, update_control_id varchar, dlr_list varchar, dlr_list_not_in varchar);
CREATE TABLE t_mdm_org_info (addr varchar, addr_street varchar, admin_id varchar, car_brand_code varchar, companyid varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, dept_id varchar, dlr_id varchar, email varchar, emp_id varchar, group_id varchar, group_tel varchar, is_enable varchar DEFAULT '1', is_start_monitor varchar, is_update_emp varchar, is_update_org varchar, is_update_user varchar, last_updated_date timestamp DEFAULT localtimestamp(0), link_id varchar, login_name varchar, modifier varchar, org_belong_type varchar, org_code varchar, org_id varchar, org_name varchar, org_type varchar, parent_org_id varchar, principal_name varchar, pv_comp_code varchar, scene_code varchar, scene_id varchar, station_type varchar, supplier_code varchar, supplier_desc varchar, supplier_id varchar, supplier_name varchar, team_code varchar, tree_type varchar, update_control_id varchar, warehouse_code varchar, warehouse_id varchar, warehouse_name varchar, warehouse_org_code varchar, warehouse_org_id varchar, dlr_code varchar, dlr_short_name varchar, dlr_full_name varchar, parent_dlr_id varchar, register_money numeric, dlr_level varchar, link_addr varchar, area_id varchar, big_area_id varchar, small_area_id varchar, province_id varchar, city_id varchar, county_id varchar, online_time timestamp, online_flag varchar, dlr_flag_status varchar, link_dlr_id varchar, user_id varchar, emission_standard varchar, belong_module varchar, climate_status varchar, certificate_flag varchar, guno varchar, dlr_name_old varchar, dlr_buss_date timestamp, dlr_en_name varchar, group_code varchar, u_org_code varchar, u_org_name varchar);
CREATE TABLE t_mdm_org_province (created_date timestamp DEFAULT localtimestamp(0), creator varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, order_no numeric, province_code varchar, province_id varchar, province_name varchar, update_control_id varchar);
CREATE TABLE t_mdm_org_relation (companyid varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, dept_code varchar, dept_id varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), link_id varchar, modifier varchar, org_belong_type varchar, org_code varchar, org_tree_id varchar, parent_org_tree_id varchar, parent_org_type varchar, relation_pk_id varchar, role_name varchar, tree_type varchar, update_control_id varchar);
CREATE TABLE t_mdm_org_relation_real (area_code varchar, car_brand_code varchar, companyid varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, dept_code varchar, dept_id varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), link_id varchar, modifier varchar, org_belong_type varchar, org_code varchar, org_id varchar, org_name varchar, org_real_id varchar, org_tree_id varchar, parent_org_tree_id varchar, station varchar, tree_type varchar, update_control_id varchar, dlr_list varchar);
CREATE TABLE t_mdm_org_small_area (area_id varchar, big_area_code varchar, big_area_id varchar, big_area_name varchar, car_brand_code varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, dept_code varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, order_no numeric, small_area_code varchar, small_area_id varchar, small_area_name varchar, update_control_id varchar, org_name varchar, link_id varchar, user_id varchar, enabled varchar);
CREATE TABLE t_mdm_org_supplier (admin_id varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, sdp_org_id varchar, sdp_user_id varchar, supplier_code varchar, supplier_desc varchar, supplier_id varchar, supplier_name varchar, update_control_id varchar, enabled varchar);
CREATE TABLE t_mdm_org_warehouse (created_date timestamp DEFAULT localtimestamp(0), creator varchar, is_enable varchar DEFAULT '1', is_start_monitor varchar, is_update_emp varchar, is_update_org varchar, is_update_user varchar, is_virtual_store varchar, last_updated_date timestamp DEFAULT localtimestamp(0), link_id varchar, modifier varchar, org_admin_id varchar, org_type varchar, sdp_org_id varchar, sdp_user_id varchar, update_control_id varchar, warehou varchar, warehouse_code varchar, warehouse_id varchar, warehouse_name varchar, warehouse_org_code varchar, warehouse_org_desc varchar, warehouse_org_id varchar, warehouse_org_name varchar, enabled varchar);
CREATE TABLE t_mdm_org_zone (area_code varchar, area_id varchar, area_name varchar, big_area_code varchar, big_area_name varchar, car_brand_code varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, order_no numeric, org_tree_id varchar, update_control_id varchar, org_name varchar, link_id varchar, user_id varchar);
CREATE TABLE t_pa_db_log_funtion (created_date timestamp DEFAULT localtimestamp(0), creator varchar, form_id varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, update_control_id varchar);
CREATE TABLE t_pa_db_oem_warehouse (created_date timestamp DEFAULT localtimestamp(0), creator varchar, is_enable varchar DEFAULT '1', is_start_monitor varchar, is_update_emp varchar, is_update_org varchar, is_update_user varchar, is_virtual_store varchar, last_updated_date timestamp DEFAULT localtimestamp(0), link_id varchar, modifier varchar, update_control_id varchar, warehouse_code varchar, warehouse_id varchar, warehouse_name varchar, warehouse_org_id varchar);
CREATE TABLE t_pa_db_read_config (config_function varchar, config_function_name varchar, config_id varchar, config_type varchar, config_type_ago varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, enabled varchar, form_id varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), menu_code varchar, menu_id varchar, menu_name varchar, menu_order varchar, menu_type varchar, modifier varchar, module_id varchar, parent_menu_id varchar, update_control_id varchar);

-- Sequences the SQL takes numbers from
CREATE SEQUENCE seq_cs_db_log;
CREATE SEQUENCE seq_cyvatra_employee_queue;
CREATE SEQUENCE seq_cyvatra_logger_seq;
CREATE SEQUENCE seq_dlr_id;
CREATE SEQUENCE seq_mdm_org_dlr_netid_id;
CREATE SEQUENCE seq_ve_car_m_assno;
CREATE SEQUENCE seq_ve_ocf_orderno;
CREATE SEQUENCE sq_ls_vorg_dealeraccount_r;
CREATE SEQUENCE sq_vctm_accounts;
CREATE SEQUENCE sq_vorg_cashorg;
CREATE SEQUENCE sq_vorg_dealeraccount_r;
CREATE SEQUENCE sqe_cyvatra_invoice_import_bak;

-- Document numbers: P_CYVATRA_GET_FORM_CODE(V_DLR_ID, V_FROM_TYPE_ID, OUT V_RTN_VALUE) gives the next number
-- of a form type for a dealer: the type, the day and a running number of that day.
CREATE TABLE t_cyvatra_form_code (dlr_id varchar, form_type_id varchar, code_date varchar, current_no numeric);
CREATE FUNCTION p_cyvatra_get_form_code(v_dlr_id varchar, v_from_type_id varchar, OUT v_rtn_value varchar)
LANGUAGE plpgsql AS $$
DECLARE
  v_day varchar := to_char(localtimestamp, 'YYYYMMDD');
  v_no numeric;
BEGIN
  UPDATE t_cyvatra_form_code SET current_no = current_no + 1
   WHERE dlr_id = v_dlr_id AND form_type_id = v_from_type_id AND code_date = v_day
  RETURNING current_no INTO v_no;
  IF v_no IS NULL THEN
    v_no := 1;
    INSERT INTO t_cyvatra_form_code VALUES (v_dlr_id, v_from_type_id, v_day, v_no);
  END IF;
  v_rtn_value := v_from_type_id || v_day || lpad(v_no::text, 4, '0');
END $$;

-- The signed-in user (appSettings UserCode in EVRILIO.Main/app.config), with the dealer, department and employee it belongs to.
INSERT INTO t_mdm_org_dlr (dlr_id, dlr_code, dlr_short_name, dlr_full_name, parent_dlr_id, org_type, dlr_type, company_id, car_brand_code)
  VALUES ('HOST', 'PV', '乘用车公司', '乘用车公司', 'HOST', '1', '1', 'HOST', 'NISSAN');
INSERT INTO t_mdm_org_dept (dept_id, dept_code, dept_name, dlr_id) VALUES ('D001', 'D001', '系统管理部', 'HOST');
INSERT INTO t_mdm_org_employee (emp_id, emp_code, emp_name, user_id, dlr_id, dept_id, gender_code)
  VALUES ('E001', 'E001', '系统管理员', 'U001', 'HOST', 'D001', '1');
INSERT INTO t_eap_sys_user (user_id, user_name, password, emp_id, org_id, dlr_id, dept_id, user_type)
  VALUES ('U001', 'admin', 'admin', 'E001', 'HOST', 'HOST', 'D001', '1');
INSERT INTO t_mdm_car_brand (car_brand_code, car_brand_cn, order_no) VALUES ('NISSAN', '日产', 1);

-- Value lists the common screens read
INSERT INTO t_cyvatra_lookup_type (lookup_type_code, lookup_type_name) VALUES ('DB0022', '性别'), ('DB0001', '相关模块');
INSERT INTO t_cyvatra_lookup_value (lookup_type_code, lookup_type_name, lookup_value_code, lookup_value_name, order_no) VALUES
  ('DB0022', '性别', '1', '男', 1), ('DB0022', '性别', '2', '女', 2),
  ('DB0001', '相关模块', 'VE', '整车销售', 1), ('DB0001', '相关模块', 'SE', '售后服务', 2), ('DB0001', '相关模块', 'FI', '财务', 3), ('DB0001', '相关模块', 'PA', '备件', 4);

-- Value lists the screens' services look up by type name (是否启用, 组织类别, 通知方式, 业务模块; 相关模块 is DB0001)
INSERT INTO t_cyvatra_lookup_type (lookup_type_code, lookup_type_name) VALUES
  ('DB9001', '是否启用'), ('DB0062', '组织类别'), ('DB9002', '通知方式'), ('DB9003', '业务模块');
INSERT INTO t_cyvatra_lookup_value (lookup_type_code, lookup_type_name, lookup_value_code, lookup_value_name, order_no) VALUES
  ('DB9001', '是否启用', '1', '是', 1), ('DB9001', '是否启用', '0', '否', 2),
  ('DB0062', '组织类别', '1', '主机厂', 1), ('DB0062', '组织类别', '2', '专营店', 2),
  ('DB9002', '通知方式', '1', 'PC消息', 1), ('DB9002', '通知方式', '2', '短信', 2), ('DB9002', '通知方式', '3', '邮件', 3),
  ('DB9003', '业务模块', 'VE', '整车销售', 1), ('DB9003', '业务模块', 'SE', '售后服务', 2), ('DB9003', '业务模块', 'FI', '财务', 3);
-- the dealers' company types (T_MDM_ORG_DLR.COMP_TYPE) as the online-user screen and DTransferConfigure name them
INSERT INTO t_cyvatra_lookup_type (lookup_type_code, lookup_type_name) VALUES ('VE0266', '用户类别');
INSERT INTO t_cyvatra_lookup_value (lookup_type_code, lookup_type_name, lookup_value_code, lookup_value_name, order_no) VALUES
  ('VE0266', '用户类别', 'P', '厂商', 1), ('VE0266', '用户类别', 'D', '专营店', 2);

-- WeChat payment: the signed-in dealer's public account, and the address of the WeChat pay stand-in (stubs/WxPay)
INSERT INTO t_cyvatra_db_weixin_set (weixin_set_id, wechatcode, wechatname, dlr_id, dlr_code, is_delete) VALUES ('WX1', 'gh_pv', '乘用车公司服务号', 'HOST', 'PV', '0');
INSERT INTO t_cyvatra_sys_info (parameter_code, parameter_name, parameter_value) VALUES ('SYS_CYVATRA_WXPAY_CIP_URL', 'CIP微信现金收款服务地址前缀', 'http://127.0.0.1:8892/wxpay/');

-- SYS_CONTEXT('SDP_CONTEXT', 'USERID'|'ORGID'): the session's sdp_context.userid / .orgid setting, NULL when unset.
CREATE FUNCTION sys_context(varchar, varchar) RETURNS varchar LANGUAGE sql STABLE
  AS $$ SELECT current_setting(lower($1) || '.' || lower($2), true) $$;
CREATE SCHEMA dbms_lob;
CREATE FUNCTION dbms_lob.substr(text, integer DEFAULT 32767, integer DEFAULT 1) RETURNS text LANGUAGE sql IMMUTABLE
  AS $$ SELECT substr($1, $3, $2) $$;

-- Finance: dealer parts accounts and the purchase-fund brands they are kept under
CREATE TABLE t_pa_bu_oem_dlr_account (dlr_account_id varchar, dlr_id varchar, dlr_account_code varchar, dlr_balance numeric, frozen_money numeric, credit_quota numeric, remark varchar, is_enable varchar DEFAULT '1', creator varchar, created_date timestamp DEFAULT localtimestamp(0), modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0), update_control_id varchar);
CREATE TABLE t_ve_db_purcash_brand (purcash_brand_rel_id varchar, car_brand_code varchar, dlr_id varchar, used_car_brand_code varchar, model_name varchar, is_enable varchar DEFAULT '1', creator varchar, created_date timestamp DEFAULT localtimestamp(0), modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0), update_control_id varchar);

-- Vehicle base data (006): car types and the periods a car configuration takes no part in allocation
CREATE TABLE v_ve_base_cartypeconfig (car_brand_code varchar, car_brand_cn varchar, car_series_id varchar, car_series_code varchar, car_series_cn varchar, car_series_cncode varchar, car_series_en varchar, car_series_order_no numeric, base_series_id varchar, base_series_code varchar, base_series_cncode varchar, base_car_series_cn varchar, base_car_series_cncode varchar, base_car_series_en varchar, base_series_order_no numeric, large_car_type_id varchar, large_car_type_code varchar, large_car_type_cn varchar, large_car_type_en varchar, small_car_type_id varchar, small_car_type_code varchar, small_car_type_cn varchar, small_car_type_en varchar, small_car_type_order_no numeric, car_config_id varchar, car_config_code varchar, car_config_cn varchar, car_config_order_no numeric, std_car_id varchar, std_car_code varchar, std_car_cn varchar, std_car_en varchar, power_type varchar, speed_type varchar, let_standard varchar, engineer_type varchar, adapt_climate varchar, is_enable varchar DEFAULT '1', supply_status varchar, adapt_climate_cn varchar, let_standard_cn varchar, car_color_id varchar, car_incolor_id varchar, part_series_code varchar, std_car_type_desc varchar, series_order_no varchar, supply_status_cn varchar, base_car_series_id varchar, special_flag varchar, pname varchar, solveria_product_code varchar, pdi_flag varchar, pdi_flag_cn varchar, car_class varchar, power_type_cn varchar, old_car_type_code varchar, config_code varchar, compact_vehicle varchar, barcode varchar, factory_code varchar, add_status varchar, add_status_cn varchar, speed_type_cn varchar, std_car_type varchar, is_hide varchar, is_hide_cn varchar, car_push varchar, is_new_car varchar, is_new_car_cn varchar, ccc_attest varchar, update_control_id varchar, order_no varchar, dfl_product_code varchar, modify_date timestamp, car_color_namecode varchar, car_incolor_namecode varchar);
CREATE TABLE t_ve_db_no_partake_assign_time (no_partake_assign_time_id varchar, car_config_id varchar, no_partake_begin_date timestamp, no_partake_end_date timestamp, is_online varchar, is_enable varchar DEFAULT '1', creator varchar, created_date timestamp DEFAULT localtimestamp(0), modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0), update_control_id varchar, car_brand_code varchar, sdp_user_id varchar, sdp_org_id varchar);

-- Finance: collected invoices and the SAP vouchers booked for them
CREATE TABLE t_ve_bu_inv_collect_m (collect_invoice_m_id varchar, collect_bill_no varchar, dlr_id varchar, applicant_name varchar, collect_span_begin timestamp, collect_span_end timestamp, invoice_no varchar, inv_amount numeric, astatus varchar, is_enable varchar DEFAULT '1', creator varchar, created_date timestamp DEFAULT localtimestamp(0), modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0), update_control_id varchar, dlr_account_code varchar, total_money_all numeric, remark varchar, checkdate timestamp, ifmodify varchar, sdp_user_id varchar, sdp_org_id varchar, total_money_notax numeric, tax_money numeric, source_collect_id varchar, fs_status varchar, applicant_addr varchar, applicant_bank varchar, applicant_tax varchar, applicant_bank_account varchar, transport_arrive_place varchar, transport_start_place varchar, transport_cost numeric, inv_zip varchar, pv_taxno varchar, pv_full_name varchar, password_area varchar, is_edited varchar, pv_comp_code varchar, post_date timestamp, print_times varchar, inv_oth_type_id varchar);
CREATE TABLE t_ve_fi_sapcredence (sapcredenceid varchar, collectno varchar, totalmoney numeric, accountyear varchar, credenceno varchar, credencedate varchar, detailnum varchar, created_date timestamp, is_enable varchar);
CREATE TABLE t_ve_bu_oth_inv (oth_inv_id varchar, oth_inv_collect_id varchar, inv_oth_status numeric, deduct_date timestamp, invoice_apply_type varchar, red_inv_apply_type varchar, business_double_person varchar, fi_aduit_person varchar, invoieces_id varchar, bu_checker varchar, bu_check_date timestamp, business_double_date timestamp, fi_aduit_date timestamp, spare_column1 varchar, spare_column2 varchar, spare_column3 varchar);
CREATE TABLE t_ve_bu_oth_inv_collect (oth_inv_collect_id varchar, collect_invoice_m_id varchar, collect_span_end timestamp, cust_type varchar, collect_type varchar, source_collect_id varchar, inv_oth_item_id varchar, tax varchar, apply_comp_short_name varchar, applicant_name varchar, applicant_addr varchar, applicant_bank varchar, applicant_tax varchar, applicant_bank_account varchar, price numeric, inv_zip varchar, post_date timestamp, print_times varchar, remark varchar, collect_span_begin timestamp, checkdate varchar, ifmodify varchar, order_serial varchar, tax_amt varchar, export_date timestamp, pv_taxno varchar, sdp_user_id varchar, sdp_org_id varchar);

-- Org: the dealer columns the dealer screens read
ALTER TABLE t_mdm_org_dlr ADD COLUMN area_id varchar;

-- Functions: names by id (employees, dealers, brands) and the OEM dealer of a brand (the host company, COMP_TYPE 'P')
CREATE FUNCTION f_cyvatra_get_empname_by_empid(varchar) RETURNS varchar LANGUAGE sql STABLE AS $$ SELECT max(emp_name) FROM t_mdm_org_employee WHERE emp_id = $1 $$;
CREATE FUNCTION f_cyvatra_get_empcode_by_empid(varchar) RETURNS varchar LANGUAGE sql STABLE AS $$ SELECT max(emp_code) FROM t_mdm_org_employee WHERE emp_id = $1 $$;
CREATE FUNCTION f_cyvatra_get_empid_by_userid(varchar) RETURNS varchar LANGUAGE sql STABLE AS $$ SELECT max(emp_id) FROM t_eap_sys_user WHERE user_id = $1 $$;
CREATE FUNCTION f_cyvatra_get_dlrname_by_dlrid(varchar) RETURNS varchar LANGUAGE sql STABLE AS $$ SELECT max(dlr_short_name) FROM t_mdm_org_dlr WHERE dlr_id = $1 $$;
CREATE FUNCTION f_cyvatra_get_brandname_by_code(varchar) RETURNS varchar LANGUAGE sql STABLE AS $$ SELECT max(car_brand_cn) FROM t_mdm_car_brand WHERE car_brand_code = $1 $$;
CREATE FUNCTION f_mdm_get_carbrand_by_code(varchar) RETURNS varchar LANGUAGE sql STABLE AS $$ SELECT max(car_brand_cn) FROM t_mdm_car_brand WHERE car_brand_code = $1 $$;
CREATE FUNCTION f_cyvatra_get_brand_oem(varchar) RETURNS varchar LANGUAGE sql STABLE AS $$ SELECT max(dlr_id) FROM t_mdm_org_dlr WHERE car_brand_code = $1 AND comp_type = 'P' $$;
UPDATE t_mdm_org_dlr SET comp_type = 'P' WHERE dlr_id = 'HOST';

-- Configured statements (EVRILIO.Main/config/VELTALIX.TEC.config): an employee's to-do items, the SMS send log
CREATE TABLE t_cyvatra_sys_schedule (schedule_id varchar PRIMARY KEY, emp_id varchar, subject varchar, discription varchar, color varchar, begin_date timestamp, end_date timestamp, is_enable varchar DEFAULT '1', creator varchar, created_date timestamp DEFAULT localtimestamp(0), modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0));
CREATE TABLE t_cyvatra_sys_sms_log (sms_log_id varchar PRIMARY KEY, send_acc_id varchar, mobile varchar, send_content varchar, send_status varchar, dlr_id varchar, creator varchar, created_date timestamp DEFAULT localtimestamp(0));

-- Service data access (DMission, DValueListsManage, IsMemberDLR): to-do kinds, the forms that menus open, a value's owner and brand, built-in types and values, member dealers' card levels
CREATE TABLE t_cyvatra_sys_remind (remind_id varchar PRIMARY KEY, remind_content varchar, remind_explain varchar, record_dll varchar, record_class varchar, record_method varchar, form_name varchar, menu_id varchar, param varchar, link_id varchar, icon_name varchar, remind_type varchar, is_enable varchar DEFAULT '1', creator varchar, created_date timestamp DEFAULT localtimestamp(0), modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0));
CREATE TABLE t_eap_sys_form (form_id varchar PRIMARY KEY, form_name varchar, is_enable varchar DEFAULT '1');
ALTER TABLE t_cyvatra_lookup_value ADD COLUMN dlr_id varchar, ADD COLUMN car_brand_code varchar;
ALTER TABLE t_cyvatra_lookup_type ADD COLUMN is_system varchar DEFAULT '0';
ALTER TABLE t_cyvatra_lookup_value ADD COLUMN is_system varchar DEFAULT '0';
CREATE TABLE t_mdm_dcrm_card_degree (card_degree_code varchar, card_degree_name varchar, acce_buy_disc numeric, acce_sale_disc numeric, work_disc numeric, part_disc numeric, other_disc numeric, availabledate varchar, balance_modulus numeric, degree_source varchar, is_to_point varchar, dlr_code varchar, point_type varchar, to_point_rate numeric, is_enable varchar DEFAULT '1');

-- Dealers as they stand in each organisation tree (DDealerInfo, DPubFunFinance, DHostCar, DBigCustOrder): a dealer node of the tree (org_belong_type '1') links to its dealer
CREATE VIEW v_cyvatra_dlr_org_info AS
SELECT z.area_id, z.area_code, z.area_name, d.big_area_id, b.big_area_code, b.big_area_name, d.small_area_id, s.small_area_name,
       d.province_id, p.province_name, d.city_id, c.city_name, d.dlr_id, d.dlr_code, d.dlr_short_name AS dlr_name, d.dlr_short_name,
       d.dlr_full_name, d.manager_name, d.manager_tel, d.link_addr, d.car_brand_code, br.car_brand_cn, d.order_no,
       r.companyid AS company_id, r.tree_type, d.org_type, NULL::varchar AS dlr_releation, d.is_enable
  FROM t_mdm_org_dlr d
  JOIN t_mdm_org_relation_real r ON r.link_id = d.dlr_id AND r.org_belong_type = '1'
  LEFT JOIN t_mdm_org_big_area b ON b.big_area_id = d.big_area_id
  LEFT JOIN t_mdm_org_zone z ON z.area_id = b.area_id
  LEFT JOIN t_mdm_org_small_area s ON s.small_area_id = d.small_area_id
  LEFT JOIN t_mdm_org_province p ON p.province_id = d.province_id
  LEFT JOIN t_mdm_org_city c ON c.city_id = d.city_id
  LEFT JOIN t_mdm_car_brand br ON br.car_brand_code = d.car_brand_code;
-- the signed-in company's node at the top of the sales tree
INSERT INTO t_mdm_org_relation_real (org_tree_id, parent_org_tree_id, link_id, org_code, org_name, tree_type, org_belong_type, companyid)
  VALUES ('OEM', '-1', 'HOST', 'PV', '乘用车公司', '1', '1', 'HOST');

-- Member payment (PayFormHelper, UICreditCardHelper): the scenes of member payments, settlements the member service missed, the
-- member cards and their credit cards as DCRM hands them down, credit card spending; the demo card M0000001 of stubs/Dcrm/dcrm.xml
-- at the signed-in dealer (PV, a member dealer), in scene 101 of scene type SE001
CREATE TABLE t_fi_bu_member_scene (member_scene_id varchar, scene_parent_code varchar, scene_parent_name varchar, scene_code varchar, scene_name varchar, remark varchar, car_brand_code varchar, is_enable varchar DEFAULT '1', update_control_id varchar);
CREATE TABLE t_fi_bu_member_waitbill (waitbill_id varchar, scene_code varchar, business_key varchar, main_key varchar, use_pv_point numeric, use_dlr_point numeric, use_card_amount numeric, fact_received_amount numeric, dlr_id varchar, dlr_code varchar, creator varchar, created_date timestamp DEFAULT localtimestamp(0), modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0), is_enable varchar DEFAULT '1', update_control_id varchar);
CREATE TABLE t_mdm_dcrm_card_info (vin varchar, ic_card_no varchar, card_degree_code varchar, card_degree_name varchar, dlr_code varchar, state varchar DEFAULT '0', is_enable varchar);
CREATE TABLE t_mdm_dcrm_credit_info (ic_card_no varchar, bank_code varchar, card_degree_name varchar, credit_dgree varchar, dlr_id varchar, credit_state varchar);
CREATE TABLE t_mdm_dcrm_credit_degree (card_degree_code varchar, card_degree_name varchar, dlr_id varchar, part_disc varchar, work_disc varchar, acce_buy_disc varchar, pay_type varchar, bank_code varchar);
CREATE TABLE t_fi_bu_credit_consume (card_no varchar, credit_name varchar, credit_code varchar, credit_dgree varchar, scene_code varchar, balance_order_code varchar, business_order_code varchar, consume_amount numeric, remark varchar, dlr_id varchar, creator varchar, created_date timestamp DEFAULT localtimestamp(0), modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0));
INSERT INTO t_fi_bu_member_scene (member_scene_id, scene_parent_code, scene_parent_name, scene_code, scene_name) VALUES ('MS1', 'SE001', '售后维修', '101', '维修结算');
INSERT INTO t_mdm_dcrm_card_degree (card_degree_code, card_degree_name, dlr_code) VALUES ('G1', '金卡', 'PV');
INSERT INTO t_mdm_dcrm_card_info (vin, ic_card_no, card_degree_code, card_degree_name, dlr_code) VALUES ('LVIN0000000000001', 'M0000001', 'G1', '金卡', 'PV');
INSERT INTO t_mdm_dcrm_credit_degree (card_degree_code, card_degree_name, dlr_id) VALUES ('C1', '白金卡', 'HOST');
INSERT INTO t_mdm_dcrm_credit_info (ic_card_no, bank_code, card_degree_name, credit_dgree, dlr_id) VALUES ('M0000001', 'B001', '联名信用卡', 'C1', 'HOST');
-- Notify screens: a message detail waits to be sent ('0') until the sender marks it delivered ('1')
ALTER TABLE t_cyvatra_sys_sending_msg_d ALTER COLUMN is_delived SET DEFAULT '0';
-- the organisation types (组织类别's codes) that the SMS accounts name
INSERT INTO t_eap_sys_values_list (dic_type, dic_key, dic_value) VALUES ('ORG_TYPE', '1', '主机厂'), ('ORG_TYPE', '2', '专营店');
-- System screens (附件, 系统管理, 短信): the signed-in user's name as the download log shows it; the cars and phones the SMS pay check shows; the business types of WeChat payments.
UPDATE t_eap_sys_user SET emp_name = '系统管理员' WHERE user_id = 'U001';
CREATE TABLE IF NOT EXISTS t_mdm_dlr_car (vin varchar, car_license_no varchar, engine_no varchar, car_color_code varchar, qualified_cert_no varchar, engine_carpush varchar, car_key_no varchar, prdduce_addr varchar, produce_date timestamp, etpt_car varchar, car_incolor_name varchar, supplier_id varchar, exchange_flag varchar, is_water_car varchar, service_car_type varchar, car_incolor_code varchar, car_color_name varchar, offline_date timestamp, tran_type varchar, qualified_cert_date timestamp, fuel_type varchar, factory_code varchar, underpan_no varchar, sdp_user_id varchar, sdp_org_id varchar, sale_date timestamp, battery_number numeric, small_car_type_code varchar);
ALTER TABLE t_mdm_dlr_cust_info ADD COLUMN IF NOT EXISTS phone varchar;
INSERT INTO t_cyvatra_lookup_type (lookup_type_code, lookup_type_name) VALUES ('VE0290', '微信支付业务类型');
INSERT INTO t_cyvatra_lookup_value (lookup_type_code, lookup_type_name, lookup_value_code, lookup_value_name, order_no) VALUES
  ('VE0290', '微信支付业务类型', 'VE101', '整车销售收款', 1), ('VE0290', '微信支付业务类型', 'SE201', '维修结算收款', 2);

-- 006 Bill/Car configured SQL (DAgentTransactOrder, DSaleOrderLog, DSaleOrderFavo, DPurRequireOrder, DPurMonthPlan, DImportTotalOrder): the sale order's agent services with their items,
-- the sale order change log, favour requests, purchase requirements, month plans, the import car summary with its lines
CREATE TABLE IF NOT EXISTS t_ve_bu_sale_order_agent (sale_order_agent_id varchar, sale_order_d_id varchar, sale_order_agent_code varchar, sub_sale_order_code varchar,
  buy_cust_id varchar, vin varchar, ca_emp_id varchar, agent_name varchar, agent_type varchar, agent_addr varchar, agent_due_amount numeric, received_amount numeric,
  service_fee numeric, car_first_no varchar, car_license varchar, car_license_date timestamp, agent_emp_id varchar, sale_agent_state varchar, dlr_id varchar,
  car_brand_code varchar, creator varchar, created_date timestamp DEFAULT now(), modifier varchar, last_updated_date timestamp DEFAULT now(),
  is_enable varchar DEFAULT '1', update_control_id varchar DEFAULT sys_guid(), check_state varchar, check_emp_name varchar, check_date timestamp);
CREATE TABLE IF NOT EXISTS t_ve_bu_sale_order_agent_d (sale_order_agent_d_id varchar, sale_order_agent_id varchar, agent_item_code varchar, agent_item_name varchar,
  agent_item_price numeric, agent_item_banc_fee numeric, dlr_id varchar, car_brand_code varchar, creator varchar, created_date timestamp DEFAULT now(), modifier varchar,
  last_updated_date timestamp DEFAULT now(), is_enable varchar DEFAULT '1', update_control_id varchar DEFAULT sys_guid(), sdp_user_id varchar, sdp_org_id varchar);
CREATE TABLE IF NOT EXISTS t_ve_bu_sale_order_log (sale_order_log_id varchar, sale_order_d_id varchar, sale_order_code varchar, sub_sale_order_code varchar,
  car_config_id varchar, car_color_id varchar, car_incolor_id varchar, vin varchar, operate_type varchar, operate_date timestamp, operator varchar, buy_cust_id varchar,
  link_order_id varchar, remark varchar, dlr_id varchar, car_brand_code varchar, creator varchar, created_date timestamp DEFAULT now(), modifier varchar,
  last_updated_date timestamp DEFAULT now(), is_enable varchar DEFAULT '1', update_control_id varchar DEFAULT sys_guid(), sdp_user_id varchar, sdp_org_id varchar);
CREATE TABLE IF NOT EXISTS t_ve_bu_sale_order_favo (sale_order_favo_id varchar, favo_state varchar, audit_date timestamp, audit_emp_id varchar, audit_desc varchar,
  modifier varchar, last_updated_date timestamp DEFAULT now(), update_control_id varchar DEFAULT sys_guid(), sale_order_d_id varchar, is_enable varchar, sale_order_favo_code varchar, sub_sale_order_code varchar, vin varchar, buy_cust_id varchar, ca_emp_id varchar, part_car_amount numeric, is_adv_out varchar, favo_amount numeric, favo_remark varchar, apply_date timestamp, dlr_id varchar, car_brand_code varchar, creator varchar, created_date timestamp, sdp_user_id varchar, sdp_org_id varchar);
CREATE TABLE IF NOT EXISTS t_ve_bu_pur_require (month_plan_id varchar, demand_state varchar, modifier varchar, last_updated_date timestamp DEFAULT now(), update_control_id varchar DEFAULT sys_guid(), car_config_id varchar, car_incolor_id varchar, car_color_id varchar, expect_arrive_date timestamp, dlr_id varchar, requier_qty numeric, month_plan_code varchar, car_brand_code varchar, is_enable varchar, creator varchar, created_date timestamp, p_pur_order_d_id varchar, p_node_name varchar, p_date timestamp, p_userid varchar, p_if_succeed varchar, p_msg varchar);
CREATE TABLE IF NOT EXISTS t_ve_bu_month_plan (month_plan_id varchar, plan_status varchar, audit_time timestamp, modifier varchar, last_updated_date timestamp DEFAULT now(),
  update_control_id varchar DEFAULT sys_guid(), is_enable varchar DEFAULT '1', dlr_id varchar, plan_month varchar, make_emp_id varchar, org_car_config_id varchar, car_config_id varchar, car_color_id varchar, car_incolor_id varchar, plan_qty numeric, making_years varchar, begin_date timestamp, end_date timestamp, make_date timestamp, car_brand_code varchar, creator varchar, audit_emp_id varchar, is_pass varchar, reject_note varchar, link_order_id varchar);
CREATE TABLE IF NOT EXISTS t_ve_bu_import_total_order (total_id varchar, total_no varchar, total_qty numeric, total_status varchar, dlr_id varchar, creator varchar,
  created_date timestamp DEFAULT now(), modifier varchar, last_updated_date timestamp DEFAULT now(), is_enable varchar DEFAULT '1', update_control_id varchar DEFAULT sys_guid());
CREATE TABLE IF NOT EXISTS t_ve_bu_import_total_order_d (total_d_id varchar, total_id varchar, pur_order_d_id varchar, total_status varchar, dlr_id varchar, creator varchar,
  created_date timestamp DEFAULT now(), modifier varchar, last_updated_date timestamp DEFAULT now(), is_enable varchar DEFAULT '1', update_control_id varchar DEFAULT sys_guid());
-- Finance (005 Finance/DLRGathering, DFundHandle_Vnn): the dealer's gathering items, pay types and their pairs, member point
-- details, gathering order lines, the dealer's fund accounts.
CREATE TABLE IF NOT EXISTS t_fi_db_gathering_item (gathering_item_code varchar, gathering_item_name varchar, business_type varchar, dlr_id varchar, car_brand_code varchar, is_enable varchar DEFAULT '1', creator varchar, created_date timestamp DEFAULT localtimestamp(0), modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0), update_control_id varchar, net_code varchar);
CREATE TABLE IF NOT EXISTS t_fi_db_pay_type (pay_type_code varchar, pay_type_p_code varchar, pay_type_c_code varchar, pay_type_name varchar, dlr_id varchar, car_brand_code varchar, is_enable varchar DEFAULT '1', creator varchar, created_date timestamp DEFAULT localtimestamp(0), modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0), update_control_id varchar);
CREATE TABLE IF NOT EXISTS t_fi_db_gathering_pay_rel (gathering_pay_rel_code varchar, dlr_id varchar, gathering_item_code varchar, pay_type_code varchar, car_brand_code varchar, is_enable varchar DEFAULT '1', creator varchar, created_date timestamp DEFAULT localtimestamp(0), modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0), update_control_id varchar);
CREATE TABLE IF NOT EXISTS t_fi_bu_point_detail (point_detail_id varchar, ic_card_no varchar, main_key varchar, bussiniss_key varchar, point_code varchar, is_other_point varchar, amount numeric, amount_money numeric, send_status varchar, scene varchar, balance_type varchar, is_dms_balance varchar, point_name varchar, dlr_id varchar, car_brand_code varchar, balance_state varchar, balance_man varchar, balance_date timestamp, dlr_cust_no varchar, sdp_user_id varchar, sdp_org_id varchar, is_enable varchar DEFAULT '1', creator varchar, created_date timestamp DEFAULT localtimestamp(0), modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0), update_control_id varchar);
CREATE TABLE IF NOT EXISTS t_fi_bu_gathering_order_d (gathering_order_d_id varchar, gathering_order_id varchar, pay_type varchar, fact_received_amount numeric, bank_id varchar, bank_name varchar, bank_account varchar, diff_amount numeric, diff_reason varchar, check_state varchar, check_emp_name varchar, check_date timestamp, remark varchar, balance_amount numeric, bill_type varchar, balance_type varchar, balance_bill_no varchar, bill_amount numeric, bill_no varchar, balance_bill_type varchar, invoice_date timestamp, voucher_state varchar, voucher_check_state varchar, dlr_id varchar, car_brand_code varchar, is_enable varchar DEFAULT '1', creator varchar, created_date timestamp DEFAULT localtimestamp(0), modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0), update_control_id varchar);
ALTER TABLE t_fi_bu_gathering_order_d ADD COLUMN IF NOT EXISTS invoice_date timestamp;
CREATE TABLE IF NOT EXISTS t_ve_db_dlr_oth_fund (dlr_fund_id varchar, dlr_id varchar, cash_type varchar, car_brand_code varchar, credit_quota numeric, is_enable varchar DEFAULT '1', creator varchar, created_date timestamp DEFAULT localtimestamp(0), modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0), update_control_id varchar, credit_limit numeric);
-- the dealers the fund jobs accept (DPubFunFinance.IsDlr) and their fund log (DFundLog.AddFundLog)
CREATE TABLE IF NOT EXISTS t_ve_db_dlr_saleinfo (dlr_id varchar, dlr_code varchar, inv_name varchar, is_enable varchar, dlr_short_name varchar, tax_no varchar, remain_amount numeric, input_tota varchar, update_control_id varchar, modifier varchar, last_updated_date timestamp, inv_bank varchar, inv_account varchar, inv_addr varchar, sale_grade varchar, creator varchar);
CREATE TABLE IF NOT EXISTS t_vorg_organization (orgid numeric, dealerno varchar, saporgid varchar, copname_s varchar, invcopname varchar, status varchar, copname varchar, credit_balance numeric, contact varchar, contact_phone varchar, orderno varchar, det_area varchar, province varchar);
CREATE TABLE IF NOT EXISTS t_fi_nondlr (dlr_id varchar, dlr_code varchar, sap_orgid varchar, dlr_short_name varchar, inv_name varchar, is_enable varchar DEFAULT '1', update_control_id varchar, dealer_type varchar, inv_addr varchar, second_sap_orgid varchar, dealer_releation varchar, creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp, sdp_user_id varchar, sdp_org_id varchar);
CREATE TABLE IF NOT EXISTS t_ve_bu_dlr_account_r_log (dlr_account_r_log_id varchar, relate_type varchar, link_order_id varchar, dlr_id varchar, purcash_type_id varchar, car_brand_code varchar, business_type varchar, tran_amount numeric, business_date timestamp, remark varchar, creator varchar, modifier varchar, model_name varchar, log_status varchar, is_enable varchar, update_control_id varchar, last_updated_date timestamp, created_date timestamp);
-- 006 Customer (DIntentCustomer, DToShop, DTestDrive, DCustomerInfor, DVisitCustomer, DMarketingActivity): the tables of their configured statements
CREATE TABLE IF NOT EXISTS t_mdm_dlr_cust_intent (ic_card_no varchar, car_license_status varchar, vip_type_code varchar, info_source varchar, info_source_desc varchar, first_intent_level varchar, retain_recommend_code varchar, retain_recommend_card_code varchar, retain_relation_code varchar, introducer varchar, introducer_sex varchar, introducer_phone varchar, introducer_type varchar, sale_plan_code varchar, sale_clue_code varchar, visit_code varchar, asc_id varchar, data_source varchar, clue_cust_no varchar, car_brand_code varchar, car_use_type varchar, intent_type varchar, car_purpose varchar, is_credit varchar, is_retain_cust varchar, order_date timestamp);
ALTER TABLE t_mdm_dlr_cust_intent ADD COLUMN IF NOT EXISTS intent_cust_no varchar, ADD COLUMN IF NOT EXISTS dlr_cust_no varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS ca_emp_id varchar, ADD COLUMN IF NOT EXISTS customer_source varchar, ADD COLUMN IF NOT EXISTS buy_form varchar, ADD COLUMN IF NOT EXISTS intent_level varchar, ADD COLUMN IF NOT EXISTS intent_car_type varchar, ADD COLUMN IF NOT EXISTS intent_car_color varchar, ADD COLUMN IF NOT EXISTS is_recommend varchar, ADD COLUMN IF NOT EXISTS is_vip varchar, ADD COLUMN IF NOT EXISTS intent_cust_type varchar, ADD COLUMN IF NOT EXISTS come_order_code varchar, ADD COLUMN IF NOT EXISTS pre_visit_date timestamp, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_mdm_bu_cust_assign_log ();
ALTER TABLE t_mdm_bu_cust_assign_log ADD COLUMN IF NOT EXISTS cust_assign_id varchar, ADD COLUMN IF NOT EXISTS intent_cust_id varchar, ADD COLUMN IF NOT EXISTS new_ca_emp_id varchar, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS assign_date timestamp, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_mdm_dlr_cust_hobby ();
ALTER TABLE t_mdm_dlr_cust_hobby ADD COLUMN IF NOT EXISTS dlr_cust_no varchar, ADD COLUMN IF NOT EXISTS hobby_code varchar, ADD COLUMN IF NOT EXISTS hobby_name varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_mdm_dlr_cust_net ();
ALTER TABLE t_mdm_dlr_cust_net ADD COLUMN IF NOT EXISTS dlr_cust_no varchar, ADD COLUMN IF NOT EXISTS net_type_code varchar, ADD COLUMN IF NOT EXISTS net_account varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_mdm_dlr_cust_addr (cust_addr_id varchar);
ALTER TABLE t_mdm_dlr_cust_addr ADD COLUMN IF NOT EXISTS dlr_cust_no varchar, ADD COLUMN IF NOT EXISTS addr_type_code varchar, ADD COLUMN IF NOT EXISTS addr_province varchar, ADD COLUMN IF NOT EXISTS addr_city varchar, ADD COLUMN IF NOT EXISTS addr_county varchar, ADD COLUMN IF NOT EXISTS addr_street varchar, ADD COLUMN IF NOT EXISTS addr varchar, ADD COLUMN IF NOT EXISTS addr_zip varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_mdm_dlr_cust_tel (phone varchar, tel_dialling_code varchar, tel_code varchar, cust_tel_id varchar, tel_exte_code varchar);
ALTER TABLE t_mdm_dlr_cust_tel ADD COLUMN IF NOT EXISTS dlr_cust_no varchar, ADD COLUMN IF NOT EXISTS tel_type varchar, ADD COLUMN IF NOT EXISTS tel varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_mdm_dlr_cust_linkman ();
ALTER TABLE t_mdm_dlr_cust_linkman ADD COLUMN IF NOT EXISTS dlr_cust_no varchar, ADD COLUMN IF NOT EXISTS linkman_name varchar, ADD COLUMN IF NOT EXISTS linkman_tel varchar, ADD COLUMN IF NOT EXISTS relation_type_code varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_mdm_dlr_cust_comp (comp_id varchar, principal_name varchar, principal_phone varchar, principal_dept varchar, trade_code varchar);
ALTER TABLE t_mdm_dlr_cust_comp ADD COLUMN IF NOT EXISTS dlr_cust_no varchar, ADD COLUMN IF NOT EXISTS comp_kind_code varchar, ADD COLUMN IF NOT EXISTS cust_class_code varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_mdm_dlr_cust_person (person_id varchar);
ALTER TABLE t_mdm_dlr_cust_person ADD COLUMN IF NOT EXISTS dlr_cust_no varchar, ADD COLUMN IF NOT EXISTS cust_class_code varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_mdm_dlr_cust_action_rule ();
ALTER TABLE t_mdm_dlr_cust_action_rule ADD COLUMN IF NOT EXISTS action_rule_id varchar, ADD COLUMN IF NOT EXISTS intent_level varchar, ADD COLUMN IF NOT EXISTS visit_days numeric, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_mdm_bu_come_order (createtime timestamp);
ALTER TABLE t_mdm_bu_come_order ADD COLUMN IF NOT EXISTS come_id varchar, ADD COLUMN IF NOT EXISTS come_code varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS ca_emp_id varchar, ADD COLUMN IF NOT EXISTS human_qty numeric, ADD COLUMN IF NOT EXISTS cust_source varchar, ADD COLUMN IF NOT EXISTS come_time timestamp, ADD COLUMN IF NOT EXISTS leave_date timestamp, ADD COLUMN IF NOT EXISTS come_type varchar, ADD COLUMN IF NOT EXISTS come_state varchar, ADD COLUMN IF NOT EXISTS sale_action_id varchar, ADD COLUMN IF NOT EXISTS sale_clue_id varchar, ADD COLUMN IF NOT EXISTS come_purpose_id varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_mdm_bu_come_intent_car ();
ALTER TABLE t_mdm_bu_come_intent_car ADD COLUMN IF NOT EXISTS come_intent_car_id varchar, ADD COLUMN IF NOT EXISTS come_id varchar, ADD COLUMN IF NOT EXISTS intent_car_brand_code varchar, ADD COLUMN IF NOT EXISTS intent_car_brand_name varchar, ADD COLUMN IF NOT EXISTS intent_car_base_series_code varchar, ADD COLUMN IF NOT EXISTS intent_car_base_series_name varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_mdm_bu_driver_order ();
ALTER TABLE t_mdm_bu_driver_order ADD COLUMN IF NOT EXISTS driver_id varchar, ADD COLUMN IF NOT EXISTS dirver_code varchar, ADD COLUMN IF NOT EXISTS cust_intent_id varchar, ADD COLUMN IF NOT EXISTS cust_name varchar, ADD COLUMN IF NOT EXISTS cust_tel varchar, ADD COLUMN IF NOT EXISTS cust_lisence_code varchar, ADD COLUMN IF NOT EXISTS cust_lisence_type varchar, ADD COLUMN IF NOT EXISTS addr_province varchar, ADD COLUMN IF NOT EXISTS addr_city varchar, ADD COLUMN IF NOT EXISTS addr_county varchar, ADD COLUMN IF NOT EXISTS addr_street varchar, ADD COLUMN IF NOT EXISTS intent_car_type_code varchar, ADD COLUMN IF NOT EXISTS current_level varchar, ADD COLUMN IF NOT EXISTS dirver_register_date timestamp, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS dirver_type_code varchar, ADD COLUMN IF NOT EXISTS dlr_short_name varchar, ADD COLUMN IF NOT EXISTS drive_emp_code varchar, ADD COLUMN IF NOT EXISTS car_license varchar, ADD COLUMN IF NOT EXISTS gift_qty numeric, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS ca_emp_id varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_mdm_bu_driver_option ();
ALTER TABLE t_mdm_bu_driver_option ADD COLUMN IF NOT EXISTS driver_option_id varchar, ADD COLUMN IF NOT EXISTS driver_id varchar, ADD COLUMN IF NOT EXISTS option_code varchar, ADD COLUMN IF NOT EXISTS option_value varchar, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_mdm_bu_visit_appointme ();
ALTER TABLE t_mdm_bu_visit_appointme ADD COLUMN IF NOT EXISTS visit_appointme_id varchar, ADD COLUMN IF NOT EXISTS visit_result_id varchar, ADD COLUMN IF NOT EXISTS cust_intent_id varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS next_visit_date timestamp, ADD COLUMN IF NOT EXISTS next_track_content varchar, ADD COLUMN IF NOT EXISTS next_visit_mode varchar, ADD COLUMN IF NOT EXISTS action_state varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_mdm_bu_visit_result (failer_car_type_code varchar, lost_failer_reason_id varchar, small_car_type_code varchar, intent_car_type_code varchar, lost_failer_remark varchar, visit_appointme_id varchar);
ALTER TABLE t_mdm_bu_visit_result ADD COLUMN IF NOT EXISTS visit_result_id varchar, ADD COLUMN IF NOT EXISTS visit_result_code varchar, ADD COLUMN IF NOT EXISTS result_type varchar, ADD COLUMN IF NOT EXISTS intent_cust_id varchar, ADD COLUMN IF NOT EXISTS intent_car_type_id varchar, ADD COLUMN IF NOT EXISTS fact_visit_begin_date timestamp, ADD COLUMN IF NOT EXISTS fact_visit_end_date timestamp, ADD COLUMN IF NOT EXISTS intent_level varchar, ADD COLUMN IF NOT EXISTS old_visit_date timestamp, ADD COLUMN IF NOT EXISTS contact_mode_id varchar, ADD COLUMN IF NOT EXISTS visit_content varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS ca_emp_id varchar, ADD COLUMN IF NOT EXISTS audit_status varchar, ADD COLUMN IF NOT EXISTS audit_date timestamp, ADD COLUMN IF NOT EXISTS activity_note varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_mdm_bu_saling_guid_result ();
ALTER TABLE t_mdm_bu_saling_guid_result ADD COLUMN IF NOT EXISTS guid_relust_id varchar, ADD COLUMN IF NOT EXISTS intent_cust_id varchar, ADD COLUMN IF NOT EXISTS saling_guid_id varchar, ADD COLUMN IF NOT EXISTS guid_relust varchar, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_mdm_bu_sale_action ();
ALTER TABLE t_mdm_bu_sale_action ADD COLUMN IF NOT EXISTS sale_action_id varchar, ADD COLUMN IF NOT EXISTS sale_action_code varchar, ADD COLUMN IF NOT EXISTS sale_action_name varchar, ADD COLUMN IF NOT EXISTS sale_action_type varchar, ADD COLUMN IF NOT EXISTS sale_activity_level varchar, ADD COLUMN IF NOT EXISTS begin_date timestamp, ADD COLUMN IF NOT EXISTS end_date timestamp, ADD COLUMN IF NOT EXISTS plan_status varchar, ADD COLUMN IF NOT EXISTS auditor varchar, ADD COLUMN IF NOT EXISTS audit_date timestamp, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_mdm_bu_sale_plan_res ();
ALTER TABLE t_mdm_bu_sale_plan_res ADD COLUMN IF NOT EXISTS sale_plan_res_id varchar, ADD COLUMN IF NOT EXISTS sale_action_id varchar, ADD COLUMN IF NOT EXISTS res_name varchar, ADD COLUMN IF NOT EXISTS res_qty numeric, ADD COLUMN IF NOT EXISTS resource_amount numeric, ADD COLUMN IF NOT EXISTS principal varchar, ADD COLUMN IF NOT EXISTS res_desc varchar, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_mdm_bu_sale_plan_emp ();
ALTER TABLE t_mdm_bu_sale_plan_emp ADD COLUMN IF NOT EXISTS sale_plan_emp_id varchar, ADD COLUMN IF NOT EXISTS sale_action_id varchar, ADD COLUMN IF NOT EXISTS ca_emp_id varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;

-- 006 Finance (DHostInvoice, DBillLedger): the tables of their configured statements
CREATE TABLE IF NOT EXISTS t_ve_bu_inv_apply_m (collect_invoice_id varchar, dlr_account_code varchar, ret_amount numeric, check_emp_id varchar, inv_oth_sum numeric, small_car_type_id varchar, check_date timestamp, pv_comp_code varchar, user_id varchar, remark varchar, invoice_date timestamp, is_edited varchar);
ALTER TABLE t_ve_bu_inv_apply_m ADD COLUMN IF NOT EXISTS inv_apply_m_id varchar, ADD COLUMN IF NOT EXISTS invoice_apply_no varchar, ADD COLUMN IF NOT EXISTS invoice_apply_type varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS cust_id varchar, ADD COLUMN IF NOT EXISTS cust_type varchar, ADD COLUMN IF NOT EXISTS apply_comp_short_name varchar, ADD COLUMN IF NOT EXISTS applicant_name varchar, ADD COLUMN IF NOT EXISTS applicant_addr varchar, ADD COLUMN IF NOT EXISTS applicant_bank varchar, ADD COLUMN IF NOT EXISTS applicant_tax varchar, ADD COLUMN IF NOT EXISTS applicant_bank_account varchar, ADD COLUMN IF NOT EXISTS transport_cost numeric, ADD COLUMN IF NOT EXISTS transport_arrive_place varchar, ADD COLUMN IF NOT EXISTS transport_start_place varchar, ADD COLUMN IF NOT EXISTS inv_apply_amount numeric, ADD COLUMN IF NOT EXISTS invoice_apply_status varchar, ADD COLUMN IF NOT EXISTS print_times numeric, ADD COLUMN IF NOT EXISTS pv_send_car_no varchar, ADD COLUMN IF NOT EXISTS credit_contract_id varchar, ADD COLUMN IF NOT EXISTS dfdlc_inv_state varchar, ADD COLUMN IF NOT EXISTS red_inv_apply_type varchar, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS model_name varchar, ADD COLUMN IF NOT EXISTS inv_zip varchar, ADD COLUMN IF NOT EXISTS inv_post_date timestamp, ADD COLUMN IF NOT EXISTS host_id varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_bu_inv_apply_d (invoice_date timestamp, user_id varchar);
ALTER TABLE t_ve_bu_inv_apply_d ADD COLUMN IF NOT EXISTS inv_apply_d_id varchar, ADD COLUMN IF NOT EXISTS inv_apply_m_id varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS car_config_id varchar, ADD COLUMN IF NOT EXISTS car_color_id varchar, ADD COLUMN IF NOT EXISTS car_incolor_id varchar, ADD COLUMN IF NOT EXISTS invoice_apply_date timestamp, ADD COLUMN IF NOT EXISTS car_price numeric, ADD COLUMN IF NOT EXISTS invoice_apply_status varchar, ADD COLUMN IF NOT EXISTS vin varchar, ADD COLUMN IF NOT EXISTS invoice_amount numeric, ADD COLUMN IF NOT EXISTS invoice_no varchar, ADD COLUMN IF NOT EXISTS inv_apply_person_id varchar, ADD COLUMN IF NOT EXISTS send_car_date timestamp, ADD COLUMN IF NOT EXISTS car_id varchar, ADD COLUMN IF NOT EXISTS link_order_id varchar, ADD COLUMN IF NOT EXISTS invoice_apply_id_old varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_bu_inv_collect_m ();
ALTER TABLE t_ve_bu_inv_collect_m ADD COLUMN IF NOT EXISTS collect_invoice_m_id varchar, ADD COLUMN IF NOT EXISTS collect_bill_no varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS collect_invoice_date timestamp, ADD COLUMN IF NOT EXISTS apply_dlr_id varchar, ADD COLUMN IF NOT EXISTS collect_type varchar, ADD COLUMN IF NOT EXISTS invoicetype varchar, ADD COLUMN IF NOT EXISTS cust_type varchar, ADD COLUMN IF NOT EXISTS apply_comp_short_name varchar, ADD COLUMN IF NOT EXISTS applicant_name varchar, ADD COLUMN IF NOT EXISTS astatus varchar, ADD COLUMN IF NOT EXISTS inv_amount numeric, ADD COLUMN IF NOT EXISTS ret_amount numeric, ADD COLUMN IF NOT EXISTS tax_rate numeric, ADD COLUMN IF NOT EXISTS collect_span_begin timestamp, ADD COLUMN IF NOT EXISTS collect_span_end timestamp, ADD COLUMN IF NOT EXISTS model_name varchar, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS exporte_date timestamp, ADD COLUMN IF NOT EXISTS invoice_no varchar, ADD COLUMN IF NOT EXISTS invoice_date timestamp, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_bu_inv_collect_d (detail_no varchar, car_config_code varchar, car_series_id varchar, pname varchar, unit varchar, discount_item_flag varchar, total_money_notax numeric, tax_money numeric, pre_car_price numeric, pre_total_money_all numeric);
ALTER TABLE t_ve_bu_inv_collect_d ADD COLUMN IF NOT EXISTS collect_invoice_d_id varchar, ADD COLUMN IF NOT EXISTS collect_invoice_m_id varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS inv_apply_d_id varchar, ADD COLUMN IF NOT EXISTS car_config_id varchar, ADD COLUMN IF NOT EXISTS car_price numeric, ADD COLUMN IF NOT EXISTS qty numeric, ADD COLUMN IF NOT EXISTS total_money_all numeric, ADD COLUMN IF NOT EXISTS discount_item varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_bu_discount_order (discount_bill_code varchar, car_series_id varchar, amount numeric, business_double_date timestamp, dlr_id varchar, car_brand_code varchar);
ALTER TABLE t_ve_bu_discount_order ADD COLUMN IF NOT EXISTS discount_order_id varchar, ADD COLUMN IF NOT EXISTS collect_bill_no varchar, ADD COLUMN IF NOT EXISTS handle_status varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_bu_inv_log ();
ALTER TABLE t_ve_bu_inv_log ADD COLUMN IF NOT EXISTS inv_log_id varchar, ADD COLUMN IF NOT EXISTS link_order_id varchar, ADD COLUMN IF NOT EXISTS log_type varchar, ADD COLUMN IF NOT EXISTS raction varchar, ADD COLUMN IF NOT EXISTS ractioncode varchar, ADD COLUMN IF NOT EXISTS remark varchar, ADD COLUMN IF NOT EXISTS model_name varchar, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_bu_oth_inv ();
ALTER TABLE t_ve_bu_oth_inv ADD COLUMN IF NOT EXISTS inv_oth_id varchar, ADD COLUMN IF NOT EXISTS inv_oth_item_id varchar, ADD COLUMN IF NOT EXISTS inv_oth_type_id varchar, ADD COLUMN IF NOT EXISTS inv_oth_no varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS link_order_id varchar, ADD COLUMN IF NOT EXISTS begin_date timestamp, ADD COLUMN IF NOT EXISTS end_date timestamp, ADD COLUMN IF NOT EXISTS inv_oth_num numeric, ADD COLUMN IF NOT EXISTS price numeric, ADD COLUMN IF NOT EXISTS inv_oth_sum numeric, ADD COLUMN IF NOT EXISTS remark varchar, ADD COLUMN IF NOT EXISTS model_name varchar, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS inv_oth_status numeric, ADD COLUMN IF NOT EXISTS input_type varchar, ADD COLUMN IF NOT EXISTS oth_inv_collect_id varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_bu_oth_inv_collect ();
ALTER TABLE t_ve_bu_oth_inv_collect ADD COLUMN IF NOT EXISTS oth_inv_collect_id varchar, ADD COLUMN IF NOT EXISTS oth_inv_collect_no varchar, ADD COLUMN IF NOT EXISTS collect_invoice_date timestamp, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS apply_dlr_id varchar, ADD COLUMN IF NOT EXISTS inv_oth_type_id varchar, ADD COLUMN IF NOT EXISTS inv_oth_num numeric, ADD COLUMN IF NOT EXISTS inv_oth_sum numeric, ADD COLUMN IF NOT EXISTS astatus varchar, ADD COLUMN IF NOT EXISTS model_name varchar, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS invoicetype varchar, ADD COLUMN IF NOT EXISTS exporte_date timestamp, ADD COLUMN IF NOT EXISTS invoice_no varchar, ADD COLUMN IF NOT EXISTS invoice_date timestamp, ADD COLUMN IF NOT EXISTS grou_money numeric, ADD COLUMN IF NOT EXISTS group_notax_money numeric, ADD COLUMN IF NOT EXISTS group_tax numeric, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_db_ve_discount_type (discount_type_name varchar);
ALTER TABLE t_ve_db_ve_discount_type ADD COLUMN IF NOT EXISTS discount_type_id varchar, ADD COLUMN IF NOT EXISTS discount_type_code varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_db_ve_discount_item (discount_item_name varchar);
ALTER TABLE t_ve_db_ve_discount_item ADD COLUMN IF NOT EXISTS discount_item_id varchar, ADD COLUMN IF NOT EXISTS discount_item_code varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_db_dlr_inv_amount ();
ALTER TABLE t_ve_db_dlr_inv_amount ADD COLUMN IF NOT EXISTS inv_amount_id varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS begin_date timestamp, ADD COLUMN IF NOT EXISTS end_date timestamp, ADD COLUMN IF NOT EXISTS amount numeric, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_db_invoice_import (ret_amount numeric, ret_amount_tax numeric, pname varchar, car_type_price numeric, car_type_tax varchar, model_name varchar, pv_taxno varchar, pv_full_name varchar, dlr_full_name varchar, applicant_tax varchar, password_area varchar, inv_code varchar, inv_remark varchar);
ALTER TABLE t_ve_db_invoice_import ADD COLUMN IF NOT EXISTS import_id varchar, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS invoice_no varchar, ADD COLUMN IF NOT EXISTS collect_bill_no varchar, ADD COLUMN IF NOT EXISTS invoice_date timestamp, ADD COLUMN IF NOT EXISTS grou_money numeric, ADD COLUMN IF NOT EXISTS group_notax_money numeric, ADD COLUMN IF NOT EXISTS group_tax numeric, ADD COLUMN IF NOT EXISTS collect_num numeric, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_fi_bill_info (receive_bank varchar, receive_account varchar, is_opener varchar, bill_open_name varchar, model_name varchar, discard_remark varchar, bill_endorser_name varchar, opener_level varchar, opener_corp varchar, bill_open_account varchar, open_ensure_date timestamp, open_ensure_address varchar, open_ensure_name varchar, accept_name varchar, accept_level varchar, accept_bank_no varchar, accept_ensure_address varchar, accept_ensure_date timestamp, accept_account varchar, accept_date timestamp, accept_corp varchar, accept_due_date timestamp, accept_bank varchar, accept_ensure_name varchar, bill_hold_name varchar, bill_type varchar, opener_due_date timestamp, bill_flag varchar, sign_account varchar, recite_flag varchar, contract_flag varchar, receive_name varchar, reference_no varchar, hold_account varchar, contract_code varchar, invoice_no varchar, pv_comp_code varchar, pre_sap_dlr_id varchar, account_type varchar, user_id varchar, changeid varchar, cash varchar, muserid varchar, ticket_no varchar, send_flag varchar, certificate_no varchar, certificate_year varchar, certificate_date timestamp, payment_term varchar, total_no varchar);
ALTER TABLE t_fi_bill_info ADD COLUMN IF NOT EXISTS bill_info_id varchar, ADD COLUMN IF NOT EXISTS bill_no varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS amount numeric, ADD COLUMN IF NOT EXISTS sign_date timestamp, ADD COLUMN IF NOT EXISTS bill_open_date timestamp, ADD COLUMN IF NOT EXISTS bill_due_date timestamp, ADD COLUMN IF NOT EXISTS bill_state varchar, ADD COLUMN IF NOT EXISTS bill_open_bank varchar, ADD COLUMN IF NOT EXISTS bill_hold_bank varchar, ADD COLUMN IF NOT EXISTS bill_hold_account varchar, ADD COLUMN IF NOT EXISTS is_electro varchar, ADD COLUMN IF NOT EXISTS dlr_account_code varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_fi_bill_info_his (pv_comp_code varchar, pre_sap_dlr_id varchar, bill_open_name varchar, bill_endorser_name varchar, discard_remark varchar, certificate_no varchar, certificate_year varchar, archive_date timestamp, is_opener varchar, opener_level varchar, opener_corp varchar, bill_open_account varchar, open_ensure_date timestamp, open_ensure_address varchar, open_ensure_name varchar, accept_name varchar, accept_level varchar, accept_bank_no varchar, accept_ensure_address varchar, accept_ensure_date timestamp, accept_account varchar, accept_date timestamp, accept_corp varchar, accept_due_date timestamp, accept_bank varchar, accept_ensure_name varchar, bill_hold_name varchar, bill_type varchar, opener_due_date timestamp, receive_account varchar, bill_flag varchar, sign_account varchar, receive_bank varchar, recite_flag varchar, contract_flag varchar, receive_name varchar, reference_no varchar, hold_account varchar, contract_code varchar, invoice_no varchar, certificate_date timestamp, payment_term varchar, model_name varchar, account_type varchar, total_no varchar);
ALTER TABLE t_fi_bill_info_his ADD COLUMN IF NOT EXISTS bill_info_id varchar, ADD COLUMN IF NOT EXISTS bill_no varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS amount numeric, ADD COLUMN IF NOT EXISTS sign_date timestamp, ADD COLUMN IF NOT EXISTS bill_open_date timestamp, ADD COLUMN IF NOT EXISTS bill_due_date timestamp, ADD COLUMN IF NOT EXISTS bill_state varchar, ADD COLUMN IF NOT EXISTS bill_open_bank varchar, ADD COLUMN IF NOT EXISTS bill_hold_bank varchar, ADD COLUMN IF NOT EXISTS bill_hold_account varchar, ADD COLUMN IF NOT EXISTS is_electro varchar, ADD COLUMN IF NOT EXISTS dlr_account_code varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
-- 006 BaseData configured SQL (DFinancePeriodSet, DCarTypeGroup, DBrandPrivilege, DDlrTrustCredit)
CREATE TABLE IF NOT EXISTS t_ve_db_finance_period (period_id varchar PRIMARY KEY);
ALTER TABLE t_ve_db_finance_period ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS finance_period varchar,
  ADD COLUMN IF NOT EXISTS begin_date timestamp, ADD COLUMN IF NOT EXISTS end_date timestamp, ADD COLUMN IF NOT EXISTS period_status varchar,
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_db_cartype_group_m (cartype_group_m_id varchar PRIMARY KEY, cartype_group_m_code varchar, cartype_group_m_name varchar,
  car_brand_code varchar, is_enable varchar DEFAULT '1', creator varchar, created_date timestamp DEFAULT localtimestamp(0), modifier varchar,
  last_updated_date timestamp DEFAULT localtimestamp(0), update_control_id varchar);
CREATE TABLE IF NOT EXISTS t_ve_db_cartype_group_d (cartype_group_d_id varchar PRIMARY KEY, cartype_group_m_id varchar, car_config_id varchar,
  car_brand_code varchar, is_enable varchar DEFAULT '1', creator varchar, created_date timestamp DEFAULT localtimestamp(0), modifier varchar,
  last_updated_date timestamp DEFAULT localtimestamp(0), update_control_id varchar);
CREATE TABLE IF NOT EXISTS t_ve_db_org_cartype_group (org_cartype_group_id varchar PRIMARY KEY, dlr_id varchar, cartype_group_m_id varchar,
  is_enable varchar DEFAULT '1', creator varchar, created_date timestamp DEFAULT localtimestamp(0), modifier varchar,
  last_updated_date timestamp DEFAULT localtimestamp(0), update_control_id varchar);
CREATE TABLE IF NOT EXISTS t_ve_db_org_dlr_brand (org_dlr_brand_id varchar PRIMARY KEY, dlr_id varchar, car_brand_code varchar,
  is_enable varchar DEFAULT '1', creator varchar, created_date timestamp DEFAULT localtimestamp(0), modifier varchar,
  last_updated_date timestamp DEFAULT localtimestamp(0), update_control_id varchar);
CREATE TABLE IF NOT EXISTS t_ve_db_org_dept_brand (org_dept_brand_id varchar PRIMARY KEY, dept_id varchar, car_brand_code varchar,
  is_enable varchar DEFAULT '1', creator varchar, created_date timestamp DEFAULT localtimestamp(0), modifier varchar,
  last_updated_date timestamp DEFAULT localtimestamp(0), update_control_id varchar);
CREATE TABLE IF NOT EXISTS t_ve_db_entrust_credit (dlr_id varchar, entrust_credit_id varchar, entrust_period varchar, entrust_number numeric, effect_man varchar, effect_sign varchar, entrust_bank varchar, entrust_bank_address varchar, entrust_bank_post varchar, entrust_bank_contract varchar, entrust_bank_phone varchar, coordinate_bank varchar, coordinate_bank_address varchar, coordinate_bank_contract varchar, coordinate_bank_post varchar, coordinate_bank_phone varchar);
ALTER TABLE t_ve_db_entrust_credit ADD COLUMN IF NOT EXISTS trust_credit_id varchar, ADD COLUMN IF NOT EXISTS car_brand_code varchar,
  ADD COLUMN IF NOT EXISTS purcash_type_id varchar, ADD COLUMN IF NOT EXISTS trust_cre_num varchar, ADD COLUMN IF NOT EXISTS bank_name varchar,
  ADD COLUMN IF NOT EXISTS bank_addr varchar, ADD COLUMN IF NOT EXISTS zip varchar, ADD COLUMN IF NOT EXISTS link_man varchar, ADD COLUMN IF NOT EXISTS link_tel varchar,
  ADD COLUMN IF NOT EXISTS sign_man varchar, ADD COLUMN IF NOT EXISTS trust_cre_no varchar, ADD COLUMN IF NOT EXISTS x_bank_name varchar,
  ADD COLUMN IF NOT EXISTS x_bank_addr varchar, ADD COLUMN IF NOT EXISTS x_post_code varchar, ADD COLUMN IF NOT EXISTS x_link_man varchar,
  ADD COLUMN IF NOT EXISTS x_phone varchar, ADD COLUMN IF NOT EXISTS start_effect_date timestamp, ADD COLUMN IF NOT EXISTS end_effect_date timestamp,
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;

CREATE TABLE IF NOT EXISTS t_ve_db_roll_need_err_month (roll_need_err_month_id varchar PRIMARY KEY);
ALTER TABLE t_ve_db_roll_need_err_month ADD COLUMN IF NOT EXISTS adapt_month varchar, ADD COLUMN IF NOT EXISTS n3_month numeric,
  ADD COLUMN IF NOT EXISTS n2_month numeric, ADD COLUMN IF NOT EXISTS n1_month numeric, ADD COLUMN IF NOT EXISTS car_brand_code varchar,
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_db_roll_base_series_coef (roll_base_series_coef_id varchar PRIMARY KEY);
ALTER TABLE t_ve_db_roll_base_series_coef ADD COLUMN IF NOT EXISTS base_series_id varchar, ADD COLUMN IF NOT EXISTS coefficient numeric,
  ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar,
  ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar,
  ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_mdm_ve_base_series (base_series_id varchar PRIMARY KEY, car_series_id varchar, order_no varchar, modifier varchar, update_control_id varchar, last_updated_date timestamp, base_car_series_en varchar, creator varchar, created_date timestamp, base_car_series_code varchar);
ALTER TABLE t_mdm_ve_base_series ADD COLUMN IF NOT EXISTS base_series_code varchar, ADD COLUMN IF NOT EXISTS base_car_series_cn varchar,
  ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1';

CREATE TABLE IF NOT EXISTS t_ve_db_car_stock_house (car_stock_house_id varchar PRIMARY KEY, city_id varchar, delivery_fac_hw_code varchar, zip varchar);
ALTER TABLE t_ve_db_car_stock_house ADD COLUMN IF NOT EXISTS car_house_code varchar, ADD COLUMN IF NOT EXISTS car_house_name varchar,
  ADD COLUMN IF NOT EXISTS car_house_addr varchar, ADD COLUMN IF NOT EXISTS car_house_tel varchar, ADD COLUMN IF NOT EXISTS car_house_fax varchar,
  ADD COLUMN IF NOT EXISTS car_house_manager varchar, ADD COLUMN IF NOT EXISTS answer_code varchar, ADD COLUMN IF NOT EXISTS company_code varchar,
  ADD COLUMN IF NOT EXISTS car_house_type varchar, ADD COLUMN IF NOT EXISTS remark varchar, ADD COLUMN IF NOT EXISTS car_store_use varchar,
  ADD COLUMN IF NOT EXISTS car_store_class varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS is_default_addr varchar,
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;

CREATE TABLE IF NOT EXISTS t_ve_db_base_deduct_limit (deduct_limit_id varchar);
ALTER TABLE t_ve_db_base_deduct_limit ADD COLUMN IF NOT EXISTS cash_type_id varchar, ADD COLUMN IF NOT EXISTS base_series_id varchar,
  ADD COLUMN IF NOT EXISTS deduct_day numeric, ADD COLUMN IF NOT EXISTS vls_rel_code varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1',
  ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar,
  ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;

CREATE TABLE IF NOT EXISTS t_ve_db_purcash_type (purcash_type_id varchar, cash_type_flag varchar, opertype varchar);
ALTER TABLE t_ve_db_purcash_type ADD COLUMN IF NOT EXISTS purcash_type_code varchar, ADD COLUMN IF NOT EXISTS purcash_type_name varchar, 
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_db_purcash_type_brand (purcash_type_brand_id varchar, carout_priortiy varchar, freeze_amount_type varchar, sdp_user_id varchar, sdp_org_id varchar);
ALTER TABLE t_ve_db_purcash_type_brand ADD COLUMN IF NOT EXISTS purcash_type_id varchar, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS bail_type varchar, ADD COLUMN IF NOT EXISTS buy_flag varchar, ADD COLUMN IF NOT EXISTS message_send varchar, ADD COLUMN IF NOT EXISTS cancel_day numeric, ADD COLUMN IF NOT EXISTS is_online_status varchar, ADD COLUMN IF NOT EXISTS is_batch_status varchar, 
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_db_order_type (order_type_id varchar, is_batch_order_type varchar);
ALTER TABLE t_ve_db_order_type ADD COLUMN IF NOT EXISTS order_type_code varchar, ADD COLUMN IF NOT EXISTS order_type_name varchar, 
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_db_order_type_brand (order_type_brand_id varchar, carout_order varchar, isc varchar, isdis varchar, iscarout varchar, remark varchar, isout varchar, reject_set varchar, store_cash_dlr_set varchar, sdp_user_id varchar, sdp_org_id varchar);
ALTER TABLE t_ve_db_order_type_brand ADD COLUMN IF NOT EXISTS order_type_id varchar, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS dis_order numeric, ADD COLUMN IF NOT EXISTS is_online_status varchar, ADD COLUMN IF NOT EXISTS is_batch_status varchar, 
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_db_discashtype (discashtype_id varchar);
ALTER TABLE t_ve_db_discashtype ADD COLUMN IF NOT EXISTS purcash_type_id varchar, ADD COLUMN IF NOT EXISTS order_no numeric, ADD COLUMN IF NOT EXISTS is_online_status varchar, ADD COLUMN IF NOT EXISTS is_batch_status varchar, ADD COLUMN IF NOT EXISTS car_brand_code varchar, 
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_db_discashtype_log (discashtype_id varchar);
ALTER TABLE t_ve_db_discashtype_log ADD COLUMN IF NOT EXISTS purcash_type_id varchar, ADD COLUMN IF NOT EXISTS order_no numeric, ADD COLUMN IF NOT EXISTS is_online_status varchar, ADD COLUMN IF NOT EXISTS is_batch_status varchar, ADD COLUMN IF NOT EXISTS car_brand_code varchar, 
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;

CREATE TABLE IF NOT EXISTS t_ve_db_car_agent (car_agent_id varchar);
ALTER TABLE t_ve_db_car_agent ADD COLUMN IF NOT EXISTS agent_code varchar, ADD COLUMN IF NOT EXISTS agent_name varchar, ADD COLUMN IF NOT EXISTS agent_type varchar, ADD COLUMN IF NOT EXISTS agent_addr varchar, ADD COLUMN IF NOT EXISTS agent_remark varchar, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, 
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_db_car_agent_item (agent_item_id varchar);
ALTER TABLE t_ve_db_car_agent_item ADD COLUMN IF NOT EXISTS car_agent_id varchar, ADD COLUMN IF NOT EXISTS agent_item_code varchar, ADD COLUMN IF NOT EXISTS agent_code varchar, ADD COLUMN IF NOT EXISTS agent_item_name varchar, ADD COLUMN IF NOT EXISTS agent_item_price numeric, ADD COLUMN IF NOT EXISTS car_agent_item_cost numeric, ADD COLUMN IF NOT EXISTS car_agent_remark varchar, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, 
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;

CREATE TABLE IF NOT EXISTS t_ve_db_batch_assign_auto_run (batch_assign_auto_run_id varchar);
ALTER TABLE t_ve_db_batch_assign_auto_run ADD COLUMN IF NOT EXISTS runtime timestamp, ADD COLUMN IF NOT EXISTS car_brand_code varchar, 
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_db_assign_num_by_org (dlr_id varchar, assign_num_by_org_id varchar, each_num numeric, car_brand_code varchar);
ALTER TABLE t_ve_db_assign_num_by_org ADD COLUMN IF NOT EXISTS car_config_id varchar, 
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_db_order_car_config (order_car_config_id varchar, sdp_user_id varchar, sdp_org_id varchar);
ALTER TABLE t_ve_db_order_car_config ADD COLUMN IF NOT EXISTS car_config_id varchar, ADD COLUMN IF NOT EXISTS car_config_code varchar, ADD COLUMN IF NOT EXISTS car_color_id varchar, ADD COLUMN IF NOT EXISTS car_incolor_id varchar, ADD COLUMN IF NOT EXISTS is_order_car_config varchar, ADD COLUMN IF NOT EXISTS order_types varchar, ADD COLUMN IF NOT EXISTS car_brand_code varchar, 
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;

-- 006 DCarAssign, DPurchaseOrderConfirmConfigure: the distribute mode of each car config, the purchase order confirm time ranges and their log
CREATE TABLE IF NOT EXISTS t_ve_db_carconfig_dismode (carconfig_dismode_id varchar);
ALTER TABLE t_ve_db_carconfig_dismode ADD COLUMN IF NOT EXISTS car_config_id varchar, ADD COLUMN IF NOT EXISTS distribute_mode varchar, 
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_db_inordertime_set (inordertime_set_id varchar);
ALTER TABLE t_ve_db_inordertime_set ADD COLUMN IF NOT EXISTS set_mode varchar, ADD COLUMN IF NOT EXISTS base_series_id varchar, ADD COLUMN IF NOT EXISTS car_config_id varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, 
  ADD COLUMN IF NOT EXISTS comfirm_begin_date timestamp, ADD COLUMN IF NOT EXISTS comfirm_end_date timestamp, ADD COLUMN IF NOT EXISTS limit_begin_date timestamp, ADD COLUMN IF NOT EXISTS limit_end_date timestamp, 
  ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS sdp_user_id varchar, ADD COLUMN IF NOT EXISTS sdp_org_id varchar, 
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_db_inordertime_set_log (LIKE t_ve_db_inordertime_set);
-- 006 DHostInvoice.BusinessCheckOtherInvoiceApply -> DDLRAccount.DeductAmountByOtherOrder: the dealer's cash it takes the invoice sum from
ALTER TABLE t_ve_db_dlr_oth_fund ADD COLUMN IF NOT EXISTS remain_amount numeric, ADD COLUMN IF NOT EXISTS input_tota numeric, ADD COLUMN IF NOT EXISTS output_total numeric, ADD COLUMN IF NOT EXISTS cash_name varchar, 
  ADD COLUMN IF NOT EXISTS model_name varchar, ADD COLUMN IF NOT EXISTS freeze_bail numeric, ADD COLUMN IF NOT EXISTS used_amount numeric, ADD COLUMN IF NOT EXISTS temp_credit_limit numeric, 
  ADD COLUMN IF NOT EXISTS temp_limit_duedate timestamp, ADD COLUMN IF NOT EXISTS credit_status varchar;
ALTER TABLE t_ve_db_purcash_type ADD COLUMN IF NOT EXISTS fund_group varchar, ADD COLUMN IF NOT EXISTS account_mark varchar;
CREATE TABLE IF NOT EXISTS t_ve_db_dlr_account (dlr_account_code varchar, dlr_account_id varchar, update_control_id varchar, creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp);
ALTER TABLE t_ve_db_dlr_account ADD COLUMN IF NOT EXISTS dlr_account_name varchar, ADD COLUMN IF NOT EXISTS model_name varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1';
CREATE TABLE IF NOT EXISTS t_ve_db_dlr_cash_switch (dlr_id varchar, dlr_adjust_switch varchar, send_freeze_mes_days numeric, update_control_id varchar, car_brand_code varchar, modifier varchar, last_updated_date timestamp, creator varchar, created_date timestamp, sec_addr_switch varchar, dlr_dis_switch varchar, dlr_multifinance_switch varchar, dlr_close_switch varchar, dlr_financem_switch varchar);
ALTER TABLE t_ve_db_dlr_cash_switch ADD COLUMN IF NOT EXISTS order_confirm_switch varchar, ADD COLUMN IF NOT EXISTS assign_switch varchar, ADD COLUMN IF NOT EXISTS carout_confirm_switch varchar, 
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1';
ALTER TABLE t_mdm_org_dlr ADD COLUMN IF NOT EXISTS old_dlr_id varchar;
CREATE TABLE IF NOT EXISTS ls_t_vorg_dealeraccount_r (changeid numeric, change_orgid varchar, accountid varchar, sendid varchar, cicash varchar, mdate varchar, muserid varchar, pv_bank_name varchar, pv_account varchar, out_date timestamp, end_date timestamp, ticket_receive_date timestamp, ticket_no varchar, bill_status varchar, offsetstatus varchar, subdlrorderid varchar, bank_tran_serial varchar, out_bank_name varchar, state varchar, istrans varchar, billclass varchar, billopenname varchar, car_brand_code varchar, execute_date timestamp);
ALTER TABLE ls_t_vorg_dealeraccount_r ADD COLUMN IF NOT EXISTS orgid varchar, ADD COLUMN IF NOT EXISTS billid varchar, ADD COLUMN IF NOT EXISTS billtype varchar, ADD COLUMN IF NOT EXISTS opertype varchar, 
  ADD COLUMN IF NOT EXISTS cash numeric, ADD COLUMN IF NOT EXISTS paytype varchar, ADD COLUMN IF NOT EXISTS note varchar, ADD COLUMN IF NOT EXISTS indate timestamp, ADD COLUMN IF NOT EXISTS austatus varchar, 
  ADD COLUMN IF NOT EXISTS cdate timestamp, ADD COLUMN IF NOT EXISTS cuserid varchar, ADD COLUMN IF NOT EXISTS cash_type_no varchar, ADD COLUMN IF NOT EXISTS status varchar, ADD COLUMN IF NOT EXISTS sc_id varchar;
-- 006 Car DDlrCar / DHostCar, Bill DPurReturnOrder / DTransferOrder / DPurchaseOrder: the configured statements' tables
CREATE TABLE IF NOT EXISTS t_mdm_dlr_car_store (car_store_id varchar, last_in_hoststock_date timestamp, first_in_hoststock_date timestamp, assign_pro_flag varchar, house_dlr_id varchar, dlr_check_date timestamp, offline_per_date timestamp, area_id varchar, discard_type varchar, discard_date timestamp, discard_set varchar, discard_desc varchar, over_store_limit numeric, logistics_limit numeric, shift_out_stock_limit numeric, lease_limit numeric, host_quality_state varchar, if_online varchar, long_store_limit numeric, car_cost_limit numeric, limit_eason_remark varchar, tax_rate numeric, sdp_user_id varchar, sdp_org_id varchar, vls_offline_date timestamp, first_out_hoststock_date timestamp, last_out_hoststock_date timestamp, no_tax_cost numeric, dlr_limit_desc varchar, fi_state varchar, ocf_flag varchar, act_flag varchar, dissign varchar, etpt_car varchar, sale_channels varchar, p_pur_order_d_id varchar, p_userid varchar, p_if_succeed varchar, p_msg varchar);
ALTER TABLE t_mdm_dlr_car_store ADD COLUMN IF NOT EXISTS car_id varchar, ADD COLUMN IF NOT EXISTS vin varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS dlr_code varchar, ADD COLUMN IF NOT EXISTS car_stock_house_id varchar, ADD COLUMN IF NOT EXISTS car_stock_area_id varchar, ADD COLUMN IF NOT EXISTS car_stock_place_id varchar, ADD COLUMN IF NOT EXISTS move_state varchar, ADD COLUMN IF NOT EXISTS pre_move_state varchar, ADD COLUMN IF NOT EXISTS dfdlc_flag varchar, ADD COLUMN IF NOT EXISTS df_move_flag varchar, ADD COLUMN IF NOT EXISTS assign_state varchar, ADD COLUMN IF NOT EXISTS assign_order_code varchar, ADD COLUMN IF NOT EXISTS is_specital_price varchar, ADD COLUMN IF NOT EXISTS specital_price numeric, ADD COLUMN IF NOT EXISTS with_tax_cost numeric, ADD COLUMN IF NOT EXISTS dlr_limit_state varchar, ADD COLUMN IF NOT EXISTS dlr_quality_state varchar, ADD COLUMN IF NOT EXISTS invoice_code varchar, ADD COLUMN IF NOT EXISTS invoice_date timestamp, ADD COLUMN IF NOT EXISTS in_store_status varchar, ADD COLUMN IF NOT EXISTS first_pre_instock_date timestamp, ADD COLUMN IF NOT EXISTS last_pre_instock_date timestamp, ADD COLUMN IF NOT EXISTS first_in_dlrstock_date timestamp, ADD COLUMN IF NOT EXISTS last_in_dlrstock_date timestamp, ADD COLUMN IF NOT EXISTS first_out_dlrstock_date timestamp, ADD COLUMN IF NOT EXISTS last_out_dlrstock_date timestamp, ADD COLUMN IF NOT EXISTS remark varchar, ADD COLUMN IF NOT EXISTS assing_code varchar, ADD COLUMN IF NOT EXISTS assign_date timestamp, ADD COLUMN IF NOT EXISTS assing_person varchar, ADD COLUMN IF NOT EXISTS assign_flag varchar, ADD COLUMN IF NOT EXISTS out_comfirm_date timestamp, ADD COLUMN IF NOT EXISTS host_limit_state varchar, ADD COLUMN IF NOT EXISTS host_limitr_eason_id varchar, ADD COLUMN IF NOT EXISTS pdi_limit varchar,
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_mdm_dlr_car (vin varchar);
ALTER TABLE t_mdm_dlr_car ADD COLUMN IF NOT EXISTS car_id varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS car_series_code varchar, ADD COLUMN IF NOT EXISTS base_series_code varchar, ADD COLUMN IF NOT EXISTS car_type_code varchar, ADD COLUMN IF NOT EXISTS car_config_id varchar, ADD COLUMN IF NOT EXISTS car_config_code varchar, ADD COLUMN IF NOT EXISTS car_color_id varchar, ADD COLUMN IF NOT EXISTS car_incolor_id varchar, ADD COLUMN IF NOT EXISTS license_addr varchar, ADD COLUMN IF NOT EXISTS license_date timestamp, ADD COLUMN IF NOT EXISTS car_license varchar, ADD COLUMN IF NOT EXISTS car_license_no varchar, ADD COLUMN IF NOT EXISTS car_license_firstsect varchar,
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_mdm_dlr_car_sale (car_sale_id varchar, delivery_date timestamp, cust_id varchar, sale_dlr_code varchar, delivery_dlr_code varchar, pre_deliver_date timestamp, buy_caruse_code varchar, sale_price numeric, invoice_no varchar, invoice_amount numeric, sale_date timestamp, delivery_dlr_id varchar, sale_type varchar, sale_dlr_id varchar, change_car_brand varchar, invoice_date timestamp);
ALTER TABLE t_mdm_dlr_car_sale ADD COLUMN IF NOT EXISTS car_id varchar, ADD COLUMN IF NOT EXISTS vin varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS owner_code varchar, ADD COLUMN IF NOT EXISTS handover_person varchar, ADD COLUMN IF NOT EXISTS handover_date timestamp, ADD COLUMN IF NOT EXISTS veh_hi_type varchar, ADD COLUMN IF NOT EXISTS veh_con_id varchar, ADD COLUMN IF NOT EXISTS license_addr varchar, ADD COLUMN IF NOT EXISTS license_date timestamp, ADD COLUMN IF NOT EXISTS car_license varchar, ADD COLUMN IF NOT EXISTS car_license_no varchar, ADD COLUMN IF NOT EXISTS car_license_firstsect varchar,
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_bu_pur_order (pur_order_id varchar, purchase_order_type_id varchar, confir_date timestamp, pur_date timestamp, cash_type_id varchar, pur_qty numeric, deliver_mode_id varchar, supply_id varchar, wl_status varchar, fi_status varchar, pre_delivery_date timestamp, confir_emp_id varchar, audit_emp_id varchar, audit_date timestamp, make_emp_id varchar, pv_audit_emp_id varchar, pv_auditor varchar, pv_reject_emp_id varchar, pv_reject_date timestamp, special_reason varchar, ocf_flag varchar, old_cash_type_id varchar, sdp_user_id varchar, sdp_org_id varchar, mdate timestamp);
ALTER TABLE t_ve_bu_pur_order ADD COLUMN IF NOT EXISTS pur_order_code varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS pur_status varchar, ADD COLUMN IF NOT EXISTS end_cause varchar,
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_bu_pur_order_d (pur_order_d_id varchar, car_config_id varchar, car_color_id varchar, car_incolor_id varchar, assign_date timestamp, car_id varchar, pur_order_code varchar, out_confirim_date timestamp, first_trun_in_stock_time timestamp, ocf_type varchar, ocf_order_no varchar, pre_pur_status varchar, send_sh_id varchar, car_assign_type varchar, car_product_price numeric, pv_instore_date timestamp, free_due_date timestamp, is_pay varchar, repayment_date timestamp, check_instock_date timestamp, car_price numeric, last_trun_in_stock_time timestamp, qualified_cert_date timestamp, make_cash_type_id varchar, fi_status varchar, deduct_cash_type_id varchar, link_order_id varchar, pur_return_d_id varchar, receive_sh_id varchar, delivery_dlr_id varchar, cust_id varchar, carout_pri_flag varchar, can_out_confirm_date timestamp, assign_type varchar, is_online_assign varchar, is_two_assing varchar, car_color_price numeric, car_incolor_price numeric, car_config_price numeric, old_receive_sh_id varchar, pur_qty numeric, dlr_account_id varchar, cust_cert_no varchar, assign_mode varchar, cancel_date timestamp, assign_no varchar, bail numeric, source_car_config_id varchar, source_car_color_id varchar, source_car_incolor_id varchar, arrive_prep_date timestamp, receive_date timestamp, relate_type varchar, is_cert varchar, destination_status varchar, carout_confirm_type varchar, send_car_flag varchar, link_order_code varchar, wait_assign_time timestamp, freeze_time timestamp, logistics_place varchar, repay_type varchar, dnaf_repay_flag varchar, dnaf_repay_time timestamp, dri_name varchar, drimobile varchar, multi_tran_flag varchar, p_pur_order_d_id varchar, p_userid varchar, p_if_succeed varchar, p_msg varchar, p_node_name varchar, p_date timestamp, source_pur_order_d_id varchar, source_pur_order_code varchar, source_pur_order_d_code varchar, source_vin varchar, first_logistics_time timestamp, first_delivery_time timestamp, first_out_stock_time timestamp, first_out_door_time timestamp, last_logistics_time timestamp, last_delivery_time timestamp, last_out_stock_time timestamp, last_out_door_time timestamp, out_confirim_destine_date timestamp, three_pl_code varchar, p_vin varchar, p_freeze_node_name varchar, p_assign_type varchar, source_pre_off_date timestamp, free_board_batch varchar, free_board_date timestamp, assign_emp_id varchar, batch_code varchar, out_confirm_pre_date timestamp);
ALTER TABLE t_ve_bu_pur_order_d ADD COLUMN IF NOT EXISTS pur_order_id varchar, ADD COLUMN IF NOT EXISTS pur_order_d_code varchar, ADD COLUMN IF NOT EXISTS vin varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS pur_status varchar, ADD COLUMN IF NOT EXISTS wl_status varchar, ADD COLUMN IF NOT EXISTS cash_type_id varchar, ADD COLUMN IF NOT EXISTS end_cause varchar,
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_bu_stock_change (change_address_id varchar);
ALTER TABLE t_ve_bu_stock_change ADD COLUMN IF NOT EXISTS change_address_code varchar, ADD COLUMN IF NOT EXISTS purchase_order_d_id varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS apply_date timestamp, ADD COLUMN IF NOT EXISTS old_receive_house varchar, ADD COLUMN IF NOT EXISTS new_receive_house varchar, ADD COLUMN IF NOT EXISTS change_status varchar, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS vin varchar,
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_bu_pur_order_in (pur_order_in_id varchar, pur_order_code varchar, order_type_id varchar, dlr_code varchar, dlr_short_name varchar, purcash_type_name varchar, remark varchar, car_brand_code varchar, car_config_id varchar, car_color_id varchar, car_incolor_id varchar, intervene_way varchar);
ALTER TABLE t_ve_bu_pur_order_in ADD COLUMN IF NOT EXISTS vin varchar, ADD COLUMN IF NOT EXISTS in_status varchar, ADD COLUMN IF NOT EXISTS build_status varchar,
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_db_car_stock_place (car_stock_place_id varchar, car_place_code varchar, car_area_code varchar, car_house_code varchar, car_place_name varchar, auto_recover_tag varchar, car_stock_house_id varchar, car_place_manager varchar);
ALTER TABLE t_ve_db_car_stock_place ADD COLUMN IF NOT EXISTS car_stock_place_code varchar, ADD COLUMN IF NOT EXISTS car_stock_place_name varchar, ADD COLUMN IF NOT EXISTS car_stock_area_id varchar,
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_bu_pur_return_order (pur_return_id varchar, pur_return_type varchar, return_dlr_id varchar, purchase_dlr_id varchar, out_dlr_id varchar, deliver_mode_code varchar, return_date timestamp, car_return_type varchar, audit_emp_id varchar, audit_date timestamp, fi_audit_emp_id varchar, fi_audit_time timestamp, pv_audit_emp_id varchar, pv_audit_date timestamp, pv_fi_audit_emp_id varchar, pv_fi_audit_time timestamp, big_cus_return_type varchar, car_brand_code varchar);
ALTER TABLE t_ve_bu_pur_return_order ADD COLUMN IF NOT EXISTS pur_return_code varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS return_status varchar,
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_bu_pur_return_order_d (pur_return_d_id varchar, pur_order_d_id varchar, org_car_config_id varchar, car_config_id varchar, car_color_id varchar, car_incolor_id varchar, out_house_id varchar, pur_return_house_id varchar, return_qty numeric, remark varchar, car_brand_code varchar);
ALTER TABLE t_ve_bu_pur_return_order_d ADD COLUMN IF NOT EXISTS pur_return_id varchar, ADD COLUMN IF NOT EXISTS car_id varchar, ADD COLUMN IF NOT EXISTS vin varchar, ADD COLUMN IF NOT EXISTS return_status varchar, ADD COLUMN IF NOT EXISTS return_amount numeric, ADD COLUMN IF NOT EXISTS invoice_no varchar, ADD COLUMN IF NOT EXISTS invoice_handle_method varchar, ADD COLUMN IF NOT EXISTS is_deduct varchar,
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_bu_sale_return_order (sale_order_retrun_id varchar, sale_order_type varchar, sale_order_reason varchar, sale_order_note varchar, sale_order_fee numeric, return_buy_amount numeric, audit_emp_no varchar, audit_date timestamp, audit_desc varchar, return_delivery_amount numeric, dlr_point_amount numeric, factory_point_amount numeric, consume_card_amount numeric, disposal_amount numeric, sale_emp_id varchar, pur_return_code varchar);
ALTER TABLE t_ve_bu_sale_return_order ADD COLUMN IF NOT EXISTS sale_order_return_code varchar, ADD COLUMN IF NOT EXISTS sale_order_d_id varchar, ADD COLUMN IF NOT EXISTS vin varchar, ADD COLUMN IF NOT EXISTS buy_cust_id varchar, ADD COLUMN IF NOT EXISTS return_state varchar, ADD COLUMN IF NOT EXISTS apply_date timestamp, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS car_config_id varchar, ADD COLUMN IF NOT EXISTS car_color_id varchar, ADD COLUMN IF NOT EXISTS car_incolor_id varchar, ADD COLUMN IF NOT EXISTS returned_total numeric, ADD COLUMN IF NOT EXISTS order_dlr_id varchar, ADD COLUMN IF NOT EXISTS delivery_dlr_id varchar,
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_bu_transfer_order (transfer_order_id varchar, qty numeric, apply_emp_id varchar, confirm_emp_id varchar, confirm_date timestamp, audit_id varchar, audit_date timestamp, pv_audit_emp_id varchar, pv_audit_date timestamp, pv_reject_emp_id varchar, pv_reject_date timestamp);
ALTER TABLE t_ve_bu_transfer_order ADD COLUMN IF NOT EXISTS transfer_order_code varchar, ADD COLUMN IF NOT EXISTS transfer_in_dlr_id varchar, ADD COLUMN IF NOT EXISTS transfer_out_dlr_id varchar, ADD COLUMN IF NOT EXISTS status varchar, ADD COLUMN IF NOT EXISTS apply_date timestamp,
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_bu_transfer_order_d (transfer_order_d_id varchar, status varchar, transfer_order_code varchar, car_series_id varchar, small_car_type_id varchar);
ALTER TABLE t_ve_bu_transfer_order_d ADD COLUMN IF NOT EXISTS transfer_order_id varchar, ADD COLUMN IF NOT EXISTS vin varchar, ADD COLUMN IF NOT EXISTS sale_order_id varchar, ADD COLUMN IF NOT EXISTS transfer_price numeric, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS car_config_id varchar, ADD COLUMN IF NOT EXISTS car_color_id varchar, ADD COLUMN IF NOT EXISTS car_incolor_id varchar,
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;

-- Selection dialogs: employees by system position (DSaleOrder.QueryEMPByPosition) and their dealers (with the brand, areas, order numbers and kinds that the vehicle jobs read of them); a customer's prepayment account with its sub-accounts (DDLRCustAccount)
CREATE VIEW v_cyvatra_dlr_org_ve AS
SELECT d.dlr_id, d.dlr_code, d.dlr_short_name, d.dlr_full_name, d.parent_dlr_id, d.car_brand_code, br.car_brand_cn,
       z.area_id, z.area_code, z.area_name, z.order_no AS zone_order_no, d.big_area_id, b.big_area_code, b.big_area_name,
       b.order_no AS big_area_order_no, d.small_area_id, s.small_area_code, s.small_area_name, s.order_no AS small_area_order_no,
       d.province_id, p.province_code, p.province_name, p.order_no AS province_order_no, d.city_id, c.city_code, c.city_name,
       c.order_no AS city_order_no, d.order_no, d.order_no AS dlr_order_no, d.org_type, d.comp_type, d.dlr_sort, d.manager_name,
       d.manager_tel, r.tree_type, d.is_enable
  FROM t_mdm_org_dlr d
  LEFT JOIN t_mdm_org_relation_real r ON r.link_id = d.dlr_id AND r.org_belong_type = '1'
  LEFT JOIN t_mdm_org_big_area b ON b.big_area_id = d.big_area_id
  LEFT JOIN t_mdm_org_zone z ON z.area_id = b.area_id
  LEFT JOIN t_mdm_org_small_area s ON s.small_area_id = d.small_area_id
  LEFT JOIN t_mdm_org_province p ON p.province_id = d.province_id
  LEFT JOIN t_mdm_org_city c ON c.city_id = d.city_id
  LEFT JOIN t_mdm_car_brand br ON br.car_brand_code = d.car_brand_code;
CREATE TABLE t_fi_bu_collect_account (account_id varchar PRIMARY KEY, account_code varchar, account_type varchar, account_name varchar, account_balance numeric, dlr_id varchar, freeze_bail numeric, is_enable varchar DEFAULT '1', created_date timestamp DEFAULT localtimestamp(0), update_control_id varchar, creator varchar, last_updated_date timestamp, modifier varchar, sdp_user_id varchar, sdp_org_id varchar);
CREATE TABLE t_fi_bu_collect_cust (cust_account_id varchar PRIMARY KEY, cust_id varchar, cust_name varchar, cust_class varchar, account_id varchar, dlr_id varchar, is_enable varchar DEFAULT '1', created_date timestamp DEFAULT localtimestamp(0), update_control_id varchar, creator varchar, last_updated_date timestamp, modifier varchar, sdp_user_id varchar, sdp_org_id varchar);
CREATE TABLE t_fi_bu_collect_balance (balance_id varchar PRIMARY KEY, account_id varchar, business_type varchar, account_balance numeric, dlr_id varchar, is_enable varchar DEFAULT '1', created_date timestamp DEFAULT localtimestamp(0), creator varchar, last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, sdp_user_id varchar, sdp_org_id varchar, update_control_id varchar, cust_account_id varchar, cust_id varchar);

-- The rest of the tables and views that the SQL of 004, 005 and 006 names, by the part (and folder) that names each first, with
-- the columns that SQL uses. No file gives their definitions: a view stands here as a table of its columns.
-- 004
CREATE TABLE t_app_db_menu (menu_code varchar, menu_name varchar, menu_id varchar DEFAULT sys_guid(), parent_code varchar, order_no varchar, remark varchar,
  creator varchar, created_date timestamp DEFAULT localtimestamp(0), modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0), is_enable varchar DEFAULT '1', update_control_id varchar DEFAULT sys_guid(),
  menu_type varchar, menu_user varchar);
CREATE TABLE t_app_db_role (role_id varchar, role_name varchar, role_level varchar, remark varchar, creator varchar, created_date timestamp,
  modifier varchar, last_updated_date timestamp, is_enable varchar, update_control_id varchar);
CREATE TABLE t_app_db_role_menu_r (is_enable varchar, role_id varchar, menu_code varchar);
CREATE TABLE t_app_db_user_role_r (is_enable varchar, role_id varchar, user_id varchar);
-- 004 Public
CREATE TABLE t_app_bu_attachment (app_attachment_type varchar, app_attachment_sub_type varchar, value_code varchar, attachment_id varchar,
  app_attachment_id varchar, info_name varchar, info_suffix varchar, order_no varchar, remark varchar, update_control_id varchar, dlr_id varchar,
  creator varchar, last_updated_date timestamp, modifier varchar, is_enable varchar, bill_id varchar, created_date timestamp, thumbnail_id varchar);
CREATE TABLE t_app_bu_questionnaire (questionnaire_id varchar, quest_type varchar, questionnaire_name varchar, note varchar, publisher_id varchar,
  publisher_name varchar, start_date timestamp, end_date timestamp, order_no varchar, update_control_id varchar, is_enable varchar,
  last_updated_date timestamp);
CREATE TABLE t_app_bu_questionnaire_answer (questionnaire_id varchar, topic_id varchar, answer_content varchar, created_date timestamp,
  answer_id varchar, is_enable varchar);
CREATE TABLE t_app_bu_questionnaire_options (options_id varchar, options_name varchar, topic_id varchar, order_no varchar, creator varchar,
  created_date timestamp, last_updated_date timestamp, is_enable varchar, update_control_id varchar);
CREATE TABLE t_app_bu_questionnaire_topic (topic_id varchar, questionnaire_id varchar, topic_name varchar, iqy_type varchar, topic_reference varchar,
  order_no varchar, is_enable varchar, update_control_id varchar, last_updated_date timestamp);
CREATE TABLE t_app_bu_user_action (user_id varchar, org_id varchar, action_content varchar, menu_code varchar, menu_name varchar,
  function_name varchar, creator varchar, modifier varchar);
CREATE TABLE t_app_db_content (content_id varchar, content_type varchar, content_title varchar, publisher_id varchar, publisher_name varchar,
  release_date timestamp, start_date timestamp, end_date timestamp, visible_range varchar, update_control_id varchar, content_summary varchar,
  content_text varchar, dlr_id varchar, is_enable varchar, last_updated_date timestamp, modifier varchar);
CREATE TABLE t_app_db_sys_config (sys_config_id varchar, config_code varchar, config_name varchar, config_value1 varchar, config_value2 varchar,
  config_value3 varchar, dlr_id varchar, brand_code varchar, remark varchar, is_enable varchar);
CREATE TABLE t_eap_sys_attachment (original_file_name varchar, file_name varchar, file_size varchar, file_path varchar, file_type varchar,
  file_id varchar, file_content varchar, is_deleted varchar, created_by varchar);
-- 004 VE
CREATE TABLE t_app_bu_dirver_route (route_id varchar, questionnaire_code varchar, dlr_id varchar, route_name varchar, attachment_id varchar,
  remark varchar, creator varchar, created_date timestamp DEFAULT localtimestamp(0), last_updated_date timestamp DEFAULT localtimestamp(0), update_control_id varchar DEFAULT sys_guid(), is_enable varchar DEFAULT '1');
CREATE TABLE t_app_bu_talkover_feeitem (talkover_formula_id varchar, feeitem_name varchar, feeitem_code varchar, feeitem_formula varchar,
  feeitem_disc varchar, remark varchar, is_enable varchar, update_control_id varchar, dlr_id varchar, last_updated_date timestamp);
CREATE TABLE t_app_db_acce (acce_id varchar, acce_name varchar, adapt_car_type varchar, acce_introduction varchar, acce_qty numeric,
  office_suggestion_price numeric, update_control_id varchar, suggestion_retail_price numeric, is_discount varchar, dlr_id varchar, is_enable varchar);
CREATE TABLE t_app_db_car_brand (app_car_brand_id varchar, car_brand_cn varchar, is_enable varchar, car_brand_id varchar, order_no varchar,
  remark varchar, is_product varchar, update_control_id varchar);
CREATE TABLE t_app_db_car_series (app_car_series_id varchar, car_series_id varchar, car_series_code varchar, car_series_cn varchar, remark varchar,
  update_control_id varchar, car_brand_code varchar, is_enable varchar, order_no varchar);
CREATE TABLE t_app_db_car_type (car_series_id varchar, is_enable varchar, car_type_id varchar, car_type_cn varchar, bit_code varchar,
  office_suggestion_price numeric, remark varchar, update_control_id varchar, app_car_type_id varchar);
CREATE TABLE t_app_db_car_type_config (config_value numeric, app_car_type_config_id varchar, app_car_type_id varchar, config_code varchar,
  is_enable varchar);
CREATE TABLE t_mdm_ve_car_series (car_series_id varchar, car_series_code varchar, car_series_cn varchar, is_enable varchar, car_brand_code varchar,
  order_no varchar, car_series_en varchar, sap_carseries_code varchar, gdsname varchar, begin_date timestamp, end_date timestamp,
  part_series_code varchar, update_control_id varchar, creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp,
  old_carseries_id varchar);
-- 005 BankService
CREATE TABLE t_fi_bank_msg (account_no varchar, deal_date timestamp, bank_serial_no varchar, electro_money_id varchar, time_stamp varchar,
  account_name varchar, amount numeric, recipient_account varchar, recipient_name varchar, recipient_bank varchar, money_use varchar,
  summary varchar, debit_credit varchar, relation_no varchar, creator varchar, modifier varchar, is_bail varchar, company_code varchar,
  gathering_bank varchar, strike_mark varchar, pre_voucher_no varchar, business_type varchar, is_enable varchar, return_bill varchar,
  total_number numeric, add_info varchar, business_code varchar, secondly_account varchar, english_summary varchar, area_code varchar,
  voucher_type varchar, currency_type varchar, post_script varchar, created_date timestamp, last_updated_date timestamp, sdp_user_id varchar,
  sdp_org_id varchar, update_control_id varchar, debit_amount numeric, credit_amount numeric);
CREATE TABLE t_fi_bill_detail (bill_type varchar, bill_no varchar, bill_detail_id varchar, sign_date timestamp, bill_open_date timestamp,
  bill_due_date timestamp, amount numeric, bill_open_name varchar, bill_open_account varchar, bill_open_bank varchar, accept_name varchar,
  accept_bank_no varchar, accept_account varchar, accept_bank varchar, bill_hold_name varchar, receive_account varchar, bill_flag varchar,
  sign_account varchar, bill_hold_bank varchar, receive_bank varchar, bill_state varchar, recite_flag varchar, contract_flag varchar,
  receive_name varchar, hold_account varchar, bill_hold_account varchar, contract_code varchar, invoice_no varchar, opener_corp varchar,
  open_ensure_name varchar, accept_ensure_name varchar, company_code varchar, creator varchar, modifier varchar, last_updated_date timestamp,
  update_control_id varchar);
CREATE TABLE t_fi_bill_operation (trans_code varchar, account_no varchar, bill_no varchar, bill_open_name varchar, bill_open_account varchar,
  accept_ensure_address varchar, amount numeric, reject_remark varchar, phone_list varchar,
  sign_flag varchar, bill_sign_code varchar,
  operate_date timestamp, result varchar, rec_list varchar, creator varchar, modifier varchar, last_updated_date timestamp, reject_reason varchar);
CREATE TABLE t_fi_bill_send (del_rep_id varchar, system_code varchar, deal_date timestamp, bill_id varchar, send_count numeric, send_flag varchar,
  creator varchar, modifier varchar, last_updated_date timestamp, update_control_id varchar);
CREATE TABLE t_fi_bill_simple (hold_account varchar, bill_no varchar, bill_open_name varchar, bill_open_account varchar, bill_open_bank varchar,
  amount numeric, bill_id varchar, sign_date timestamp, bill_open_date timestamp, bill_due_date timestamp, bill_endorser_name varchar,
  opener_level varchar, opener_corp varchar, opener_due_date timestamp, accept_bank varchar, accept_ensure_address varchar, accept_name varchar,
  accept_level varchar, accept_bank_no varchar, accept_account varchar, bill_hold_name varchar, bill_type varchar, bill_flag varchar,
  sign_account varchar, bill_hold_bank varchar, receive_bank varchar, bank_serial_no varchar, bill_state varchar, recite_flag varchar,
  contract_flag varchar, receive_account varchar, receive_name varchar, account_no varchar, bill_hold_account varchar, contract_code varchar,
  invoice_no varchar, creator varchar, modifier varchar, last_updated_date timestamp, update_control_id varchar, is_enable varchar);
CREATE TABLE t_fi_lookup_value (lookup_value_name varchar, attribute2 varchar, is_enable varchar, lookup_type_code varchar,
  lookup_value_code varchar, update_control_id varchar, attribute1 varchar, attribute3 varchar, attribute4 varchar, creator varchar, modifier varchar);
-- The bank interfaces' settings, matching stubs/BankFrontEnd/bank.xml: CMB's front-end address and account (ATTRIBUTE2 its branch,
-- ATTRIBUTE3 the company, ATTRIBUTE4 the system its receipts go to); ICBC's (history, DAYS back) and ICBCBILL's (e-bills) accounts and ids.
INSERT INTO t_fi_lookup_value (lookup_type_code, lookup_value_code, lookup_value_name, attribute2, attribute3, attribute4, is_enable) VALUES
  ('CMB', 'SERVERURL_CMB', 'http://127.0.0.1:8890/cmb/', NULL, NULL, NULL, '1'), ('CMB', 'ACCOUNT_NO1', '6226000000000001', '广州分行', 'PV', 'VE', '1'),
  ('ICBC', 'DAYS', '3', NULL, NULL, NULL, '1'), ('ICBC', 'ACCOUNT_NO1', '6222000000000001', NULL, 'PV', 'VE', '1'), ('ICBC', 'BANKCODE', '102', NULL, NULL, NULL, '1'),
  ('ICBC', 'CIS', 'CIS01', NULL, NULL, NULL, '1'), ('ICBC', 'ID', 'user.y.0200', NULL, NULL, NULL, '1'), ('ICBC', 'AREA_CODE', '0200', NULL, NULL, NULL, '1'),
  ('ICBCBILL', 'ACCOUNT_NO1', '6222000000000001', NULL, 'PV', 'VE', '1'), ('ICBCBILL', 'BANKCODE', '102', NULL, NULL, NULL, '1'),
  ('ICBCBILL', 'CIS', 'CIS01', NULL, NULL, NULL, '1'), ('ICBCBILL', 'ID', 'user.y.0200', NULL, NULL, NULL, '1');
CREATE TABLE t_fi_money_send (del_rep_id varchar, system_code varchar, deal_date timestamp, electro_money_id varchar, send_count numeric,
  send_flag varchar, creator varchar, modifier varchar, last_updated_date timestamp, update_control_id varchar);
CREATE TABLE t_ifr_ve_fi_y2v_yq (y2v_yq_id varchar, sendid varchar, business_date timestamp, remark varchar, tran_amount numeric, invuname varchar,
  invaccount varchar, invbankname varchar, pv_bank_name varchar, pv_account varchar, car_brand_code varchar, model_name varchar, bank_number varchar,
  comp_code varchar, ticket_no varchar, handle_flag varchar, ifstatus varchar, creator varchar, modifier varchar, receive_ticket_date timestamp,
  out_ticket_date timestamp, end_ticket_date timestamp, ticket_state varchar, is_out_ticket_man varchar, billopenname varchar,
  update_control_id varchar, created_date timestamp, last_updated_date timestamp, is_enable varchar);
-- 005 DC
CREATE TABLE t_fi_bu_me_acc_balance (ic_card_no varchar, pure_amount numeric, accessory_amount numeric, acce_use_pv_point numeric,
  acce_use_dlr_point numeric, acce_order_code varchar, acce_balance_code varchar, consume_dlr_code varchar);
CREATE TABLE t_fi_bu_me_combo_balance (ic_card_no varchar, combo_sale_code varchar, combo_balance_code varchar, consume_dlr_code varchar);
CREATE TABLE t_fi_bu_me_insure_balance (ic_card_no varchar, insure_order_code varchar, insure_balance_code varchar, consume_dlr_code varchar);
CREATE TABLE t_fi_bu_me_repair_balance (ic_card_no varchar, repair_order_code varchar, balance_order_code varchar, consume_dlr_code varchar);
CREATE TABLE t_se_bu_maintain_group (maintain_group_id varchar, maintain_group_sale_id varchar, dlr_id varchar);
CREATE TABLE t_se_bu_repair_wi (service_package_code varchar, repair_order_code varchar, repair_wi_id varchar, repair_order_id varchar,
  repair_type_code varchar, is_can_edit varchar, is_add varchar, pay_kind varchar, wi_code varchar, wi_price numeric,
  guarantee_add_price_coef numeric, duty_emp_id varchar, wi_name varchar, vin varchar, is_back_repair varchar, note varchar, rrpair_status varchar,
  wi_discount_rate numeric, sale_work_qty numeric, is_cust_pay varchar, wi_pre_amount numeric, wi_amount numeric, is_back_wi varchar,
  business_type varchar, wi_type_code varchar, wi_work_qty numeric, creator varchar, modifier varchar, is_enable varchar, duty_man varchar,
  last_updated_date timestamp, update_control_id varchar);
CREATE TABLE t_se_db_maintain_group_wi (wi_code varchar, maintain_group_id varchar, special_wi_flag varchar);
-- 005 Finance
CREATE TABLE t_base_cash_type (cash_type_no varchar, cash_type_name varchar, status varchar, paytypecode varchar);
CREATE TABLE t_base_data (code varchar, name varchar, type numeric, status varchar);
CREATE TABLE t_cyvatra_bu_discount_order (discount_order_id varchar, discount_order_code varchar, brand_code varchar, dlr_id varchar,
  bill_brand_code varchar, discount_amount numeric, is_prepay varchar, prepay_amount numeric, module_id varchar, is_enable varchar,
  fi_check_flag varchar, modifier varchar, last_updated_date timestamp, discount_type_id varchar, discount_project_id varchar, period varchar,
  bu_check_flag varchar, remark varchar, belong_type_id varchar, belong_series_id varchar, belong_type_name varchar, belong_series_name varchar,
  is_lock varchar, discount_begin_date timestamp, discount_end_date timestamp, creator varchar, created_date timestamp, collect_bill_no varchar,
  car_series_id varchar, update_control_id varchar, collect_prepay_date timestamp, bu_check_person varchar, fi_check_person varchar,
  bu_check_date timestamp, fi_check_date timestamp, bu_audit_flag varchar);
CREATE TABLE t_fi_bu_gathering_order (gathering_order_id varchar, gathering_order_code varchar, gathering_object varchar, dlr_cust_no varchar,
  cust_name varchar, vin varchar, gathering_item_code varchar, order_type varchar, gathering_amount numeric, link_bill_code varchar,
  fact_received_amount numeric, gathering_emp_name varchar, gatering_date timestamp, payer varchar, balance_state varchar,
  cancel_balance_state varchar, cust_card_no varchar, pv_point numeric, dlr_point numeric, card_amount numeric, dlr_id varchar,
  car_brand_code varchar, creator varchar, modifier varchar, is_enable varchar, balance_man varchar, balance_date timestamp, remark varchar,
  update_control_id varchar, discount_amount numeric, discount_reason varchar, cancel_balance_date timestamp, cancel_emp_name varchar,
  created_date timestamp, last_updated_date timestamp, sdp_user_id varchar, sdp_org_id varchar, payment_cancel_reason varchar);
CREATE TABLE t_ifr_ve_fi_y2v_yq_his (y2v_yq_id varchar, sendid varchar, business_date timestamp, remark varchar, tran_amount numeric,
  invuname varchar, invaccount varchar, invbankname varchar, pv_bank_name varchar, pv_account varchar, ticket_no varchar,
  receive_ticket_date timestamp, out_ticket_date timestamp, end_ticket_date timestamp, car_brand_code varchar, handle_flag varchar,
  bank_number varchar, ticket_state varchar, is_out_ticket_man varchar, billopenname varchar, comp_code varchar, ifstatus varchar, creator varchar,
  created_date timestamp, modifier varchar, last_updated_date timestamp, is_enable varchar, update_control_id varchar, model_name varchar,
  dlr_id varchar, cash_type varchar, dlr_account_code varchar, user_id varchar);
CREATE TABLE t_pa_db_sap_cyvatra_mapping (cyvatra_mapping_code varchar, mapping_type varchar, sap_mapping_code varchar);
CREATE TABLE t_vcar_bankroll_orgidtype (cashtypeid varchar, status varchar, orgid varchar);
CREATE TABLE t_vcar_bankroll_type (cashtype varchar, cashtypeid varchar, status varchar, cashbigtype varchar);
CREATE TABLE t_vctm_accounts (accountid varchar, bankid varchar, custid varchar, bankname varchar, invuname varchar, invaccount varchar,
  custtype varchar, cdate varchar, cuserid varchar, status varchar, cashtypeid varchar);
CREATE TABLE t_ve_bu_dlr_account_r_draft (dlr_id varchar, tran_amount numeric, remark varchar, business_date timestamp, pv_bank varchar,
  pv_account varchar, bank_number varchar, dlr_account_r_draft_id varchar, car_brand_code varchar, purcash_type_id varchar, business_type varchar,
  dlr_name varchar, dlr_account varchar, out_ticket_bank varchar, comp_code varchar, ticket_no varchar, receive_ticket_date timestamp,
  out_ticket_date timestamp, end_ticket_date timestamp, is_out_ticket_man varchar, ticket_type varchar, creator varchar, modifier varchar,
  audit_status varchar, audit_date timestamp, business_class varchar, model_name varchar, update_control_id varchar, last_updated_date timestamp,
  is_enable varchar, user_id varchar, bill_no varchar, bill_open_bank varchar, bill_open_date timestamp, bill_due_date timestamp,
  sign_date timestamp, receive_bank varchar, receive_account varchar, is_electro varchar, is_opener varchar, bill_open_name varchar,
  bill_no_old varchar, offsetstatus varchar, link_order_id varchar, dlr_account_code varchar, created_date timestamp);
CREATE TABLE t_ve_bu_dlr_account_r_info (dlr_id varchar, tran_amount numeric, remark varchar, business_date timestamp, pv_bank varchar,
  pv_account varchar, bank_number varchar, dlr_account_r_info_id varchar, car_brand_code varchar, purcash_type_id varchar, business_type varchar,
  dlr_name varchar, dlr_account varchar, dlr_bank varchar, comp_code varchar, creator varchar, modifier varchar, audit_status varchar,
  audit_date timestamp, business_class varchar, model_name varchar, update_control_id varchar, last_updated_date timestamp, is_enable varchar,
  maxno varchar, user_id varchar, dlr_account_r_id varchar, created_date timestamp, offsetstatus varchar, link_order_id varchar,
  out_ticket_bank varchar, ticket_no varchar, receive_ticket_date timestamp, out_ticket_date timestamp, end_ticket_date timestamp,
  is_out_ticket_man varchar, ticket_type varchar, dlr_account_code varchar, dlr_account_r_draft_id varchar);
CREATE TABLE t_ve_bu_dlr_accountno (is_enable varchar, inv_account varchar, invuname varchar, model_name varchar, accountno_id varchar,
  account_type varchar, created_date timestamp, creator varchar, modifier varchar, car_brand_code varchar, update_control_id varchar,
  cust_id varchar, cust_type varchar, bank_name varchar, last_updated_date timestamp);
CREATE TABLE t_ve_bu_fin_requistion (requistion_id varchar, dlr_id varchar, requistion_date timestamp, purcash_type_id varchar,
  business_type varchar, business_class varchar, amount numeric, relate_type varchar, link_order_id varchar, model_name varchar,
  car_brand_code varchar, creator varchar, modifier varchar, print_time timestamp, last_updated_date timestamp, update_control_id varchar,
  is_enable varchar, remark varchar);
CREATE TABLE t_ve_bu_host_accountno (toporgno varchar, is_enable varchar, host_account varchar, dlr_id varchar, purcash_type_id varchar,
  business_type varchar, business_class varchar, tran_amount numeric, business_date timestamp, remark varchar, offsetstatus varchar,
  dlr_account_code varchar, user_id varchar, model_name varchar, comp_code varchar, host_bank_name varchar, host_account_name varchar,
  update_control_id varchar, pv_bank varchar, pv_account varchar, bank_number numeric, dlr_name varchar, out_ticket_bank varchar, ticket_no varchar,
  receive_ticket_date timestamp, out_ticket_date timestamp, end_ticket_date timestamp, is_out_ticket_man varchar, ticket_type varchar,
  host_accountno_id varchar, car_brand_code varchar, is_default varchar, creator varchar, created_date timestamp, modifier varchar,
  last_updated_date timestamp, sdp_user_id varchar, sdp_org_id varchar, accrual_bank varchar);
CREATE TABLE t_ve_bu_sale_order (sale_order_id varchar, sale_order_code varchar, sale_type_id varchar, buy_cust_id varchar, cust_intent_id varchar,
  sale_order_date timestamp, sale_contract_date timestamp, ca_emp_id varchar, is_enable varchar, dlr_id varchar, car_brand_code varchar,
  sale_channels_id varchar, recommend_cust_id varchar, recommend_member_code varchar, buy_member_code varchar, buy_modle_id varchar,
  buy_type_id varchar, sale_mode_id varchar, buy_user_id varchar, dlr_vip_state varchar, dlr_vip_date timestamp, is_to_purchase varchar,
  update_control_id varchar, creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp, pur_order_id varchar,
  pur_date timestamp, pur_order_code varchar, purchase_order_type_id varchar, supply_id varchar, sec_dlr_id varchar, delivery_date timestamp);
CREATE TABLE t_ve_bu_sale_order_d (sub_sale_order_code varchar, pre_despoist numeric, vin varchar, received_despoist numeric,
  received_amount numeric, loan_amount numeric, sale_order_state varchar, favo_apply_state varchar, sale_contract_code varchar,
  gathering_date timestamp, gathering_man varchar, invoice_price numeric, dlr_point_amount numeric, factory_point_amount numeric,
  consume_card_amount numeric, update_control_id varchar, received_loan_poundage numeric, loan_poundage numeric, contract_price numeric,
  rece_contract_price numeric, car_brand_code varchar, sale_order_id varchar, is_enable varchar, abnormal_type varchar, dlr_id varchar,
  first_gathering_date timestamp, modifier varchar, last_updated_date timestamp, sale_order_d_id varchar, created_date timestamp,
  abnormal_state varchar, assign_work_code varchar, pre_deliver_date timestamp, fact_price numeric, car_cust_id varchar, car_id varchar,
  car_config_id varchar, car_color_id varchar, car_incolor_id varchar, advice_price numeric, loan_bank_code varchar, loan_bank_pay numeric,
  link_order_id varchar, delivery_dlr_id varchar, delivery_fac_hw_code varchar, is_invoice varchar, replace_car_brand varchar,
  replace_car_no varchar, replace_vin varchar, replace_contract_code varchar, consign_falg varchar, assign_date timestamp, assign_emp_no varchar,
  sale_dlr_id varchar, creator varchar, agent_delivery_link varchar, pur_order_d_id varchar, pur_order_d_code varchar, intent_level_code varchar,
  agent_delivery_state varchar, sale_date timestamp);
CREATE TABLE t_ve_db_other_sale_item (oth_sale_item_id varchar, oth_sale_item_code varchar, is_enable varchar, other_sale_type_id varchar,
  oth_sale_item_name varchar, creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp, sdp_user_id varchar,
  sdp_org_id varchar, update_control_id varchar);
CREATE TABLE t_ve_db_other_sale_type (other_sale_type_id varchar, other_sale_type_code varchar, is_enable varchar, other_sale_type_cn varchar,
  invoice_item varchar, invoice_type varchar, invoice_tax varchar, update_control_id varchar, creator varchar, modifier varchar,
  last_updated_date timestamp, status varchar, operate_date timestamp, collect_no varchar);
CREATE TABLE t_ve_fi_finance_cash_bill (cash_bill_id varchar, cash_bill_no varchar, gather_bill_no varchar, link_order_id varchar, dlr_id varchar,
  car_brand_code varchar, pv_bank_name varchar, pv_account varchar, cash_type_no varchar, operation_type varchar, business_date timestamp,
  tran_amount numeric, out_ticket_date timestamp, end_ticket_date timestamp, ticket_no varchar, comp_code varchar, sap_orgid varchar,
  model_name varchar, send_status varchar, remark varchar, status varchar, bank_tran_serial varchar, is_enable varchar, fi_aduit_person varchar,
  fi_audit_time timestamp, created_date timestamp, update_control_id varchar, user_id varchar, dlr_account_r_id varchar, creator varchar,
  modifier varchar, last_updated_date timestamp, send_time timestamp);
CREATE TABLE t_ve_fi_ii_car_sale (car_sale_id varchar, sub_sale_order_code varchar, received_amount numeric, notice_status varchar,
  update_control_id varchar, is_enable varchar, dlr_id varchar);
CREATE TABLE t_ve_fi_sale_return (sale_return_id varchar, dlr_id varchar, sub_sale_order_id varchar, sale_order_retrun_id varchar,
  return_item varchar, repayment_date timestamp, vin varchar, repayment_amount numeric, dlr_point_amount numeric, fac_point_amount numeric,
  card_amount numeric, priority varchar, car_brand_code varchar, creator varchar, created_date timestamp, modifier varchar,
  last_updated_date timestamp, is_enable varchar, sdp_user_id varchar, sdp_org_id varchar, update_control_id varchar, balance_state varchar);
CREATE TABLE t_vorg_cashorg (remain varchar, status varchar, orgid varchar, cashtypeid varchar, cashorgid varchar, cdate timestamp, cuserid varchar,
  mdate timestamp, muserid varchar, de_credit numeric, bail numeric);
CREATE TABLE t_vorg_dealeraccount_r (austatus varchar, mdate timestamp, muserid varchar, changeid varchar, orgid varchar, change_orgid varchar,
  billid varchar, opertype varchar, cash varchar, paytype varchar, note varchar, indate timestamp, accountid varchar, sendid varchar, cicash varchar,
  billtype varchar, cdate timestamp, cuserid varchar, status varchar, pv_bank_name varchar, pv_account varchar, cash_type_no varchar,
  out_date timestamp, end_date timestamp, ticket_receive_date timestamp, ticket_no varchar, bill_status varchar, offsetstatus varchar,
  subdlrorderid varchar, bill_no varchar, bank_tran_serial varchar, billclass varchar, istrans varchar, out_bank_name varchar, state varchar,
  billopenname varchar, cashtypeid varchar, remain varchar);
CREATE TABLE v_cyvatra_dlr_org_pa (dlr_short_name varchar, dlr_id varchar, car_brand_code varchar, area_name varchar, big_area_name varchar,
  small_area_name varchar, province_name varchar, city_name varchar, dlr_code varchar);
CREATE TABLE v_cyvatra_organization_all (dlr_short_name varchar, dlr_id varchar, inv_name varchar, sap_dlr_id varchar);
-- 005 Interface
CREATE TABLE t_ifs_ve_sap_s001 (s001_id varchar, collect_invoice_m_id varchar, collect_bill_no varchar, created_date timestamp, send_date timestamp);
CREATE TABLE t_ifs_ve_sap_s002 (s002_id varchar, cash_bill_id varchar, cash_bill_no varchar, created_date timestamp);
CREATE TABLE t_ifs_ve_sap_s003 (s003_id varchar, collect_invoice_m_id varchar, collect_bill_no varchar, created_date timestamp);
CREATE TABLE t_ifs_ve_sap_s004 (s004_id varchar, oth_inv_collect_id varchar, created_date timestamp);
-- 005 Service
CREATE TABLE t_se_bu_acce_order (is_out_flag varchar, acce_order_state varchar, modifier varchar, last_updated_date timestamp,
  update_control_id varchar, acce_order_id varchar, pre_amount numeric, sum_due_amount numeric, acce_order_code varchar, creator varchar,
  dlr_id varchar, car_type_code varchar, sale_emp_id varchar, is_enable varchar);
CREATE TABLE t_se_bu_acce_part (out_qty numeric, cost_amount numeric, price_amount numeric, modifier varchar, last_updated_date timestamp,
  update_control_id varchar, acce_part_id varchar, return_qty numeric, part_amount numeric, pre_amount numeric, part_qty numeric,
  apply_return_qty numeric, part_price numeric, part_discount numeric, acce_order_id varchar, is_enable varchar, part_no varchar);
CREATE TABLE t_se_bu_combo_sale_part (can_use_qty numeric, combo_sale_part_id varchar);
CREATE TABLE t_se_bu_newcar_prepare (new_car_prepare_id varchar, new_car_prepare_code varchar, pdi_code varchar, assign_work_code varchar,
  dlr_id varchar, dlr_code varchar, link_man varchar, addr varchar, delivery_date timestamp, times varchar, own_net_code varchar,
  invoice_date timestamp, dlr_cust_no varchar, car_brand_code varchar, vin varchar, principal varchar, link_man_tel varchar, cust_class_code varchar,
  cust_name varchar, car_sale_invoice_no varchar, prepare_date timestamp, creator varchar, modifier varchar, is_enable varchar, car_id varchar);
CREATE TABLE t_se_bu_nf_audit (audit_bill_id varchar, dlr_code varchar, is_dlr_check varchar, is_withhold varchar, audit_status varchar,
  is_business_check_result varchar, vary_rate numeric, is_business_finish_check varchar, dlr_check_man varchar, dlr_check_date timestamp,
  fi_double_check_date timestamp, auto_check_date timestamp, fi_end_check_man varchar, is_business_checker varchar, vary_reason varchar,
  is_business_check varchar, car_brand_code varchar, business_check_end_date timestamp, preperson varchar, bill_id varchar,
  is_business_check_date timestamp, bill_type varchar, fi_double_check_man varchar, business_check_end_man varchar, fi_end_check_date timestamp,
  is_fi_end_check varchar, is_auto_check varchar, balance_status varchar, is_fi_check varchar, reverse_deduct_time timestamp,
  is_fi_check_result varchar, is_repeat_prepare varchar, creator varchar, modifier varchar, dlr_id varchar);
CREATE TABLE t_se_bu_remind_record (remind_bill_id varchar, next_maintain_type varchar, the_remind_mile varchar, car_brand_code varchar,
  next_maintain_mile varchar, repair_order_code varchar, expect_return_date timestamp, the_maintain_type varchar, car_id varchar, vin varchar,
  print_dm varchar, the_come_date timestamp, combo_code varchar, creator varchar, modifier varchar, is_enable varchar, update_control_id varchar,
  dlr_id varchar, dlr_cust_no varchar);
CREATE TABLE t_se_bu_repair_order (repair_order_id varchar, repair_order_code varchar, bill_type varchar, is_remaintain varchar, is_combo varchar,
  car_sale_order varchar, cust_car_relation_code varchar, dlr_cust_no varchar, cust_tel varchar, cust_name varchar, repair_man varchar,
  repair_tel varchar, car_id varchar, vin varchar, car_license varchar, car_key_no varchar, car_brand_code varchar, car_series_code varchar,
  car_type_code varchar, car_color_name varchar, engine_no varchar, mileage varchar, oil varchar, is_used_car varchar, is_accident varchar,
  sa_emp_id varchar, sa_name varchar, duty_emp_id varchar, repair_time timestamp, pre_get_date timestamp, is_message varchar, is_first varchar,
  is_wait varchar, cs_desc varchar, dispose_info varchar, main_workitem varchar, is_cancel_balance varchar, repair_order_status varchar,
  is_clean varchar, is_come_qty varchar, wi_due_amount numeric, part_due_fee numeric, sum_other_due_amount numeric, repair_order_amount numeric,
  discount_amount numeric, part_amount numeric, other_amount numeric, fact_amount numeric, wi_amount numeric, runup_amount numeric,
  is_gather varchar, balance_times numeric, dlr_code varchar, dlr_id varchar, creator varchar, modifier varchar, is_enable varchar,
  max_repair_type_code varchar, max_business_type varchar, main_partitem varchar, last_updated_date timestamp, update_control_id varchar,
  delivery_date timestamp);
CREATE TABLE t_se_bu_repair_part (repair_part_id varchar, repair_order_id varchar, repair_type_code varchar, part_price numeric, is_can_edit varchar,
  is_add varchar, part_discount numeric, pay_kind varchar, guarantee_add_price_coef numeric, duty_man varchar, is_need_out varchar,
  apply_return_qty numeric, part_name varchar, out_qty numeric, acce_code varchar, acce_qty numeric, is_back_part varchar,
  part_back_repiar_qty numeric, vin varchar, is_share varchar, repair_order_code varchar, part_no varchar, is_back_repair varchar,
  return_qty numeric, part_amount numeric, pre_part_amount numeric, is_cust_pay varchar, business_type varchar, part_qty numeric, creator varchar,
  modifier varchar, is_enable varchar, duty_emp_id varchar, last_updated_date timestamp, update_control_id varchar, cost_amount numeric,
  price_amount numeric, picking_person_code varchar, combo_sale_code varchar);
CREATE TABLE t_se_bu_return_apply_order (last_updated_date timestamp, modifier varchar, update_control_id varchar, return_apply_order_id varchar,
  return_apply_order_code varchar, is_enable varchar, bill_type varchar, source_code varchar);
CREATE TABLE t_se_bu_return_apply_part (return_in_qty numeric, return_state varchar, price_amount numeric, cost_amount numeric, modifier varchar,
  last_updated_date timestamp, update_control_id varchar, return_apply_part_id varchar, return_apply_order_id varchar, is_enable varchar,
  part_no varchar);
CREATE TABLE t_ve_bu_sale_order_acce (sale_order_d_id varchar, is_enable varchar, sum_due_amount numeric, fact_amount numeric,
  can_present_amount numeric, persent_amount numeric, remark varchar, acce_order_state varchar, sale_order_acce_id varchar, balance_man varchar,
  acce_order_code varchar, sale_emp_id varchar, pre_amount numeric, addr varchar, balance_date timestamp, cust_car_relation_code varchar,
  car_brand_code varchar, link_man_tel varchar, buy_date timestamp, vin varchar, car_id varchar, buy_cust_id varchar, dlr_id varchar,
  update_control_id varchar, repair_order_code varchar, creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp);
CREATE TABLE t_ve_bu_sale_order_acce_d (out_qty numeric, modifier varchar, last_updated_date timestamp, update_control_id varchar, part_no varchar,
  sale_order_acce_id varchar, return_qty numeric, part_name varchar, is_enable varchar, remark varchar, sale_order_acce_d_id varchar,
  part_source varchar, advice_price numeric, lowest_price numeric, discount varchar, sale_price numeric, sale_qty numeric, sale_discount numeric,
  sale_amount numeric, is_present varchar, is_recommend varchar, is_fix varchar, cost_amount numeric, least_sale_qty numeric, sale_sale_qty numeric,
  acce_code varchar, accessory_qty numeric, amount_total numeric, accessory_price numeric, dlr_id varchar, sale_order_acce_code varchar,
  car_brand_code varchar, creator varchar, created_date timestamp);
-- 005 SparePart
CREATE TABLE t_pa_bu_lack_part_order (lack_part_id varchar, lack_part_code varchar, relate_type varchar, link_order_id varchar,
  relate_order_code varchar, car_license varchar, urgent_level varchar, source_type varchar, cust_name varchar, cust_tel varchar, vin varchar,
  remark varchar, dlr_id varchar, creator varchar, modifier varchar, last_updated_date timestamp, is_enable varchar, update_control_id varchar,
  prepay_amount numeric, car_type_code varchar, reg_emp_id varchar, reg_emp_name varchar);
CREATE TABLE t_pa_bu_lack_part_order_d (lack_part_order_d_id varchar, lack_part_id varchar, lack_part_code varchar, part_no varchar,
  has_order_goods varchar, business_type varchar, audit_status varchar, unit varchar, lack_qty numeric, is_close varchar, source_bill_qty numeric,
  then_canuse_store_qty numeric, expect_arrive_date timestamp, sale_price numeric, dlr_price numeric, dlr_id varchar, creator varchar,
  modifier varchar, last_updated_date timestamp, is_enable varchar, update_control_id varchar, source_detail_id varchar, then_store_qty numeric,
  auto_lack_qty numeric);
CREATE TABLE t_pa_db_frequent_opinion (opinion_id varchar, opiniion_content varchar, is_default varchar, update_control_id varchar, creator varchar,
  modifier varchar, created_date timestamp, last_updated_date timestamp);
CREATE TABLE v_pa_query_dlr_part_extend (store_qty numeric, distribute_qty numeric, can_use_qty_real numeric, part_id varchar, dlr_id varchar,
  part_no varchar);
CREATE TABLE v_pa_query_part_list (part_id varchar, part_name varchar, unit varchar, part_brand_code varchar, dlr_price numeric, part_no varchar);
-- 006
CREATE TABLE t_ve_db_answer_kpi (answer_date timestamp, assgin_num numeric, effective_order_num numeric, spro_w_num numeric,
  first_spro_w_num numeric, spro_all_num numeric, sj_houser_w_num numeric, first_sj_houser_w_num numeric, sj_house_num numeric,
  ch_order_w_num numeric, ch_order_num numeric, ch_date_num numeric, car_brand_code varchar);
-- rowid: a plain column in place of Oracle's ROWID, which DFrmBillAccrual only sorts ties by
CREATE TABLE t_ve_db_dlr_oth_fund_his (oth_fund_his_id varchar, dlr_id varchar, cash_type varchar, car_brand_code varchar, model_name varchar,
  archives_date timestamp, remain_amount numeric, sdp_org_id varchar, last_updated_date timestamp, credit_quota numeric, rowid varchar);
CREATE TABLE t_ve_db_fund_balance (year_month varchar, dlr_id varchar, cash_type varchar, car_brand_code varchar, model_name varchar);
-- 006 BaseData
CREATE TABLE t_cyvatra_log_info (id varchar, model_type varchar, pro_fun_name varchar, execute_step varchar, log_level varchar, log_message varchar,
  log_time timestamp);
CREATE TABLE t_cyvatra_lookup_value_brand (car_brand_code varchar, lookup_value_code varchar, lookup_value_name varchar, attribute1 varchar,
  lookup_type_code varchar, is_enable varchar);
CREATE TABLE t_fi_bu_voucher_config (voucher_config_id varchar, voucher_type_id varchar, voucher_column_code varchar, voucher_column_name varchar,
  is_summary_config varchar, is_price_config varchar, is_depart_sanction varchar, is_person_sanction varchar, is_customer_sanction varchar,
  is_supply_sanction varchar, is_business_sanction varchar, is_item_sanction varchar, is_other_flag varchar, remark varchar, dlr_id varchar,
  lookup_type_code varchar, modifier varchar, is_enable varchar, update_control_id varchar);
CREATE TABLE t_fi_db_cash_flow (cash_flow_id varchar, cash_flow_code varchar, cash_flow_name varchar, parent_flow_code varchar,
  parent_flow_name varchar, dlr_id varchar, modifier varchar, is_enable varchar, update_control_id varchar, sdp_user_id varchar);
CREATE TABLE t_fi_db_subject (subject_id varchar, subject_code varchar, subject_name varchar, subject_level varchar, subject_type varchar,
  dlr_id varchar, is_enable varchar, update_control_id varchar);
CREATE TABLE t_fi_db_u8_rule (rule_id varchar, u8_code varchar, u8_name varchar, file_type varchar, business_code varchar, business_name varchar,
  dlr_id varchar, creator varchar, modifier varchar, update_control_id varchar DEFAULT sys_guid(), last_updated_date timestamp DEFAULT localtimestamp(0), is_enable varchar DEFAULT '1');
CREATE TABLE t_fi_db_voucher_subject (voucher_subject_id varchar, certificate_type varchar, subject_dire varchar, summary_assemble varchar,
  summary_assemble_code varchar, subject_code varchar, subject_name varchar, amount_config numeric, check_type_code varchar, dept_aide_check varchar,
  emp_aide_check varchar, cust_aide_check varchar, supply_aide_check varchar, business_adit_check varchar, item_adit_check varchar,
  jour_item_1 varchar, jour_item_2 varchar, jour_item_3 varchar, jour_item_4 varchar, jour_item_5 varchar, jour_item_6 varchar, jour_item_7 varchar,
  jour_item_8 varchar, jour_item_9 varchar, jour_item_10 varchar, jour_item_11 varchar, jour_item_12 varchar, jour_item_13 varchar,
  jour_item_14 varchar, jour_item_15 varchar, jour_item_16 varchar, is_enable varchar, created_date timestamp, creator varchar,
  last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, dlr_id varchar, bill_type varchar, pay_type varchar, update_control_id varchar DEFAULT sys_guid());
CREATE TABLE t_md_e3sv_user_mdm (m_login_id varchar, m_dept_name varchar);
CREATE TABLE t_mdm_bank (bank_id varchar, bank_code varchar, bank_name varchar, bank_short_name varchar, parent_bank_id varchar, addr1 varchar,
  addr2 varchar, relation_name varchar, phone1 varchar, phone2 varchar, fax varchar, bank_level varchar, remark varchar, order_no varchar,
  is_enable varchar, is_system varchar, update_control_id varchar DEFAULT sys_guid(), creator varchar, modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0));
CREATE TABLE t_mdm_car_type_color (car_config_id varchar, car_color_id varchar, car_incolor_id varchar, supply_status varchar,
  supply_color_price numeric, is_enable varchar, dlr_color_price numeric, car_type_color_id varchar, car_config_code varchar,
  update_control_id varchar, creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp);
CREATE TABLE t_mdm_car_type_incolor (supply_color_price numeric, car_config_id varchar, car_incolor_id varchar, is_enable varchar,
  car_type_incolor_id varchar, dlr_incolor_price numeric, update_control_id varchar, supply_status varchar, creator varchar, created_date timestamp,
  modifier varchar, last_updated_date timestamp);
CREATE TABLE t_mdm_comp_brand (comp_brand_code varchar, comp_brand_cn varchar, is_enable varchar);
CREATE TABLE t_mdm_comp_car_series (comp_carseries_code varchar, comp_carseries_name varchar, comp_carseries_id varchar, comp_brand_code varchar,
  is_enable varchar);
CREATE TABLE t_mdm_comp_car_type (comp_cartype_code varchar, comp_cartype_cn varchar, comp_carseries_id varchar, is_enable varchar,
  comp_cartype_id varchar);
CREATE TABLE t_mdm_lookup_value (lookup_value_code varchar, lookup_value_name varchar, lookup_type_code varchar);
CREATE TABLE t_mdm_org_dlr_link_info (dlr_link_info_id varchar, update_control_id varchar, link_man_name varchar, link_man_phone varchar,
  link_man_mobil varchar, email varchar, link_man_addr varchar, zip varchar, link_man_type varchar, is_enable varchar, dlr_id varchar,
  creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp, business_modle varchar);
CREATE TABLE t_mdm_ve_car_config (car_config_id varchar, car_config_code varchar, car_config_cn varchar, is_enable varchar,
  old_car_config_id varchar, ccc_attest varchar, small_car_type_id varchar, pname varchar, car_brand_code varchar, solveria_product_code varchar,
  pdi_flag varchar, power_type varchar, supply_status varchar, config_code varchar, compact_vehicle varchar, adapt_climate varchar, barcode varchar,
  add_status varchar, creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp, speed_type varchar,
  std_car_type varchar, special_flag varchar, is_hide varchar, car_push varchar, let_standard varchar, is_new_car varchar, update_control_id varchar);
CREATE TABLE t_mdm_ve_car_config_price (car_config_id varchar, car_config_code varchar, dlr_pur_price numeric, car_brand_code varchar,
  is_enable varchar, car_sale_price numeric, dlr_id varchar, car_cost numeric, car_config_price_id varchar, bail numeric, creator varchar,
  created_date timestamp, modifier varchar, last_updated_date timestamp, update_control_id varchar, currency_type varchar, sdp_user_id varchar,
  sdp_org_id varchar);
CREATE TABLE t_ve_bu_cash_cancel (pur_order_code varchar, vin varchar, assign_date timestamp, pv_instore_date timestamp,
  assign_cancel_date timestamp, remain_amount numeric, car_product_price numeric, dlr_id varchar, car_config_id varchar, car_color_id varchar,
  car_incolor_id varchar, modifier varchar, is_enable varchar, pur_order_d_id varchar);
CREATE TABLE t_ve_bu_disassign_log (creator varchar, operate_date timestamp, pur_order_d_id varchar);
CREATE TABLE t_ve_bu_disnum_zcolumn (disnum_zcolumn_id varchar, audit_status varchar, zcolumn_code varchar, is_enable varchar, zcolumn_month varchar,
  mark_begin_date timestamp, mark_end_date timestamp, car_brand_code varchar, creator varchar, modifier varchar);
CREATE TABLE t_ve_bu_disnum_zcolumn_d (disnum_zcolumn_id varchar, column_id varchar, dlr_id varchar, disnum_zcolumn_d_id varchar,
  car_brand_code varchar, zcolumn_type varchar, update_control_id varchar, import_nnum varchar, change_num numeric, is_enable varchar,
  audit_status varchar, last_updated_date timestamp, modifier varchar, creator varchar);
CREATE TABLE t_ve_bu_dlr_base_series_cfg (is_on_sale varchar, base_series_id varchar, dlr_id varchar, car_brand_code varchar,
  dlr_base_series_cfg_id varchar, creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp, is_enable varchar,
  update_control_id varchar);
CREATE TABLE t_ve_bu_emp_d (job_date timestamp, pass_count_week varchar, emp_m_id varchar, is_enable varchar, week_no varchar, is_job_week varchar,
  emp_d_id varchar, object_week_status varchar, creator varchar, modifier varchar);
CREATE TABLE t_ve_bu_emp_m (emp_m_id varchar, job_year varchar, is_enable varchar, job_month varchar, car_brand varchar, creator varchar,
  modifier varchar);
CREATE TABLE t_ve_bu_emp_w (pass_count_week varchar, emp_m_id varchar, object_week varchar, object_year varchar, is_enable varchar, emp_w_id varchar,
  is_end varchar, is_object varchar, creator varchar, modifier varchar);
CREATE TABLE t_ve_bu_fail_assign (fail_assign_type varchar, pur_order_d_id varchar, created_date timestamp, is_enable varchar);
CREATE TABLE t_ve_bu_in_store_order (created_date timestamp, in_store_id varchar, is_enable varchar, in_store_code varchar, car_source varchar,
  cost_total numeric, in_store_amount numeric, vat varchar, warehouse_emp_name varchar, in_store_qty numeric, dlr_id varchar, link_order_id varchar,
  creator varchar, modifier varchar, last_updated_date timestamp, update_control_id varchar, link_order_type varchar);
CREATE TABLE t_ve_bu_in_store_order_d (vin varchar, created_date timestamp, in_stock_date timestamp, quality_state varchar, dlr_id varchar,
  car_stock_house_id varchar, instock_type varchar, in_store_id varchar, is_enable varchar, in_store_d_id varchar, no_tax_cost numeric,
  with_tax_cost numeric, tax_rate numeric, car_stock_place_id varchar, car_stock_area_id varchar, cert_place varchar, limit_state varchar,
  supply_id varchar, check_state varchar, check_desc varchar, instock_person_name varchar, inv_tax varchar, car_brand_code varchar, creator varchar,
  modifier varchar, last_updated_date timestamp, update_control_id varchar, remark varchar);
CREATE TABLE t_ve_bu_ocf_num_d (ocf_num_m_id varchar, is_enable varchar, created_date timestamp, ocf_total_number numeric, assign_number numeric,
  plan_produce_date timestamp);
CREATE TABLE t_ve_bu_ocf_num_m (ocf_num_m_id varchar, factory_code varchar, base_series_code varchar, box_code varchar, recognition_code varchar,
  is_enable varchar, car_brand varchar, product_line_diff varchar);
CREATE TABLE t_ve_bu_pur_month_target (pur_month_target_id varchar, cartype_divide_id varchar, target_month varchar, target_type_id varchar,
  target_value numeric, input_status varchar, dlr_id varchar, car_brand_code varchar, is_enable varchar, update_control_id varchar, modifier varchar,
  last_updated_date timestamp, creator varchar, created_date timestamp, old_v_tvtype_id varchar, old_pur_month_target_id varchar);
CREATE TABLE t_ve_bu_pur_year_target (half_year varchar, pur_year_target_id varchar, cartype_divide_id varchar, target_year varchar,
  target_type_id varchar, target_value numeric, input_status varchar, dlr_id varchar, car_brand_code varchar, is_enable varchar,
  update_control_id varchar, modifier varchar, last_updated_date timestamp, creator varchar, created_date timestamp, old_pur_year_target_id varchar,
  target_month varchar, car_sale_brand_code varchar);
CREATE TABLE t_ve_db_act_distribute_time (runtime timestamp, is_enable varchar, car_brand_code varchar, act_distribute_time_id varchar,
  creator varchar, modifier varchar, created_date timestamp, update_control_id varchar);
CREATE TABLE t_ve_db_allotmaxtagetinfo (usetarget_values1 numeric, last_updated_date timestamp, modifier varchar, update_control_id varchar,
  is_enable varchar, dlr_id varchar, tv_year varchar, tv_month varchar, usetarget_values2 numeric, usetarget_values3 numeric, m_id varchar,
  target_valueold1 numeric, maxtarget_values1 varchar, target_valueold2 numeric, maxtarget_values2 varchar, target_valueold3 numeric,
  maxtarget_values3 varchar, car_brand_code varchar, creator varchar, is_share varchar, year varchar, month varchar);
CREATE TABLE t_ve_db_allotmaxtagetinfo_log (allotmaxtagetinfo_log_id varchar, tv_year varchar, tv_month varchar, dlr_id varchar,
  target_valueold1 varchar, target_valuenew1 varchar, maxtarget_valueold1 varchar, maxtarget_valuenew1 varchar, target_valueold2 varchar,
  target_valuenew2 varchar, maxtarget_valueold2 varchar, maxtarget_valuenew2 varchar, target_valueold3 varchar, target_valuenew3 varchar,
  maxtarget_valueold3 varchar, maxtarget_valuenew3 varchar, creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp,
  is_enable varchar, update_control_id varchar, car_brand_code varchar, is_share_target varchar);
CREATE TABLE t_ve_db_areaandcity (city_id varchar, car_brand_code varchar, is_enable varchar, area_id varchar, areaandcity_id varchar,
  creator varchar, modifier varchar);
CREATE TABLE t_ve_db_assgin_car_res (assgin_car_res_id varchar, set_type_code varchar, stock_type varchar, is_enable varchar,
  limit_begin_date timestamp, limit_end_date timestamp, update_control_id varchar, base_series_id varchar, last_updated_date timestamp,
  creator varchar, created_date timestamp, modifier varchar, car_config_id varchar);
CREATE TABLE t_ve_db_assgin_mouth (car_brand_code varchar, year_month varchar, check_year_month varchar, is_enable varchar, modifier varchar,
  last_updated_date timestamp, update_control_id varchar, assgin_mouth_id varchar, creator varchar);
CREATE TABLE t_ve_db_assgin_target (assgin_target_import_id varchar, target_num numeric, dlr_id varchar, car_config_id varchar, year_month varchar,
  is_enable varchar, update_control_id varchar, created_date timestamp, modifier varchar, last_updated_date timestamp, creator varchar);
CREATE TABLE t_ve_db_assgin_upper_limit (assgin_upper_limit_id varchar, car_config_id varchar, dlr_id varchar, compass_num numeric,
  is_enable varchar, update_control_id varchar);
CREATE TABLE t_ve_db_assign_data (assign_data_id varchar, assign_qty numeric, update_control_id varchar, dlr_id varchar, base_series_id varchar,
  is_enable varchar, car_series_id varchar, modifier varchar, last_updated_date timestamp, car_brand_code varchar, creator varchar,
  created_date timestamp);
CREATE TABLE t_ve_db_assign_data_log (assign_data_id varchar, dlr_id varchar, car_series_id varchar, base_series_id varchar, assign_qty numeric,
  car_brand_code varchar, creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp, is_enable varchar,
  update_control_id varchar);
CREATE TABLE t_ve_db_assign_offline (assign_offline_id varchar, update_control_id varchar, car_config_id varchar, car_color_id varchar,
  car_brand_code varchar, is_enable varchar, car_series_id varchar, base_series_id varchar, small_car_type_id varchar, thirteenpname varchar,
  creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp, car_type_id varchar);
CREATE TABLE t_ve_db_assign_offline_log (assign_offline_id varchar, car_series_id varchar, base_series_id varchar, small_car_type_id varchar,
  car_config_id varchar, car_color_id varchar, car_brand_code varchar, thirteenpname varchar, creator varchar, created_date timestamp,
  modifier varchar, last_updated_date timestamp, is_enable varchar, update_control_id varchar, car_type_id varchar);
CREATE TABLE t_ve_db_assign_online (base_series_id varchar, car_series_id varchar, purcash_types varchar, car_brand_code varchar,
  assign_online_id varchar, update_control_id varchar, dlr_id varchar, is_enable varchar, creator varchar, created_date timestamp, modifier varchar,
  last_updated_date timestamp);
CREATE TABLE t_ve_db_assing_quota (assing_quota_id varchar, dlr_id varchar, car_config_id varchar, section varchar, assign_quota numeric,
  can_use_section varchar, car_brand_code varchar, creator varchar, modifier varchar, wait_assign_qty numeric, source_cartype_assign_qty numeric,
  replace_cartype_assign_qty numeric, last_updated_date timestamp, update_control_id varchar, is_enable varchar);
CREATE TABLE t_ve_db_assing_quota_log (assing_quota_log_id varchar, dlr_id varchar, car_config_id varchar, section varchar, new_assign_quota varchar,
  old_assign_quota varchar, wait_assign_qty numeric, source_cartype_assign_qty numeric, replace_cartype_assign_qty numeric, can_use_section varchar,
  car_brand_code varchar, creator varchar, modifier varchar, remark varchar, pur_order_d_id varchar, created_date timestamp, is_enable varchar,
  last_updated_date timestamp, log_ip varchar);
CREATE TABLE t_ve_db_auto_deduct_time (auto_deduct_time_id varchar, car_brand_code varchar, auto_deduct_class varchar, deduct_start_month varchar,
  deduct_end_month varchar, deduct_start_day numeric, deduct_end_day numeric, is_enable varchar, update_control_id varchar DEFAULT sys_guid(), creator varchar,
  modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0));
CREATE TABLE t_ve_db_autootherinfo (assess1 varchar, assess2 varchar, assess3 varchar, modifier varchar, last_updated_date timestamp,
  update_control_id varchar, dlr_id varchar, creator varchar, created_date timestamp, is_enable varchar, car_brand_code varchar, t_id varchar);
CREATE TABLE t_ve_db_base_series_coef (base_series_coef_id varchar, coefficient varchar, update_control_id varchar, base_series_id varchar,
  is_enable varchar, creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp);
CREATE TABLE t_ve_db_base_series_exponent (mis_date timestamp, all_exponent numeric, net_exponent numeric, day_num numeric, dlr_id varchar,
  base_series_exponent_id varchar, update_control_id varchar, is_enable varchar, base_series_id varchar, modifier varchar,
  last_updated_date timestamp, car_brand_code varchar);
CREATE TABLE t_ve_db_base_series_quota (dlr_id varchar, base_series_id varchar, assign_quota numeric, cur_month varchar, is_enable varchar,
  car_brand_code varchar, assing_quota_id varchar, creator varchar, modifier varchar, update_control_id varchar, last_updated_date timestamp,
  can_use_section numeric);
CREATE TABLE t_ve_db_base_series_quota_log (assing_quota_id varchar, dlr_id varchar, base_series_id varchar, exprot_month varchar,
  assign_quota varchar, car_brand_code varchar, creator varchar, modifier varchar);
CREATE TABLE t_ve_db_baseseries_freeze_bail (baseseries_freeze_bail_id varchar, purcash_type_id varchar, base_series_id varchar, freeze_way varchar,
  freeze_bail varchar, car_brand_code varchar, is_enable varchar DEFAULT '1', update_control_id varchar DEFAULT sys_guid(), stock_type varchar, freeze_node varchar,
  order_type_id varchar, creator varchar, modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0));
CREATE TABLE t_ve_db_batch_assign_invalid (order_type_id varchar, is_enable varchar, car_brand_code varchar, assign_invalid_id varchar,
  invalid_type varchar, delay_days numeric, modifier varchar, creator varchar);
CREATE TABLE t_ve_db_batch_assign_principle (order_type_id varchar, base_series_id varchar, purcash_type_id varchar, is_enable varchar,
  assign_principle_type varchar, batch_assign_priority varchar, batch_assign_factor varchar, modifier varchar, last_updated_date timestamp,
  update_control_id varchar, batch_assign_principle_id varchar, creator varchar, created_date timestamp);
CREATE TABLE t_ve_db_batch_assign_run_log (batch_assign_auto_run_id varchar, runtime varchar, car_brand_code varchar, creator varchar,
  created_date timestamp, modifier varchar, last_updated_date timestamp, is_enable varchar, update_control_id varchar);
CREATE TABLE t_ve_db_batch_assign_time (is_enable varchar, runtime timestamp, car_brand_code varchar, batch_assign_time_id varchar, creator varchar,
  modifier varchar, update_control_id varchar);
CREATE TABLE t_ve_db_batch_base_series (dlr_id varchar, base_series_id varchar, batch_base_series_id varchar, update_control_id varchar,
  is_enable varchar, creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp);
CREATE TABLE t_ve_db_batch_order_schedule (set_type_code varchar, modifier varchar, order_begin_time timestamp, order_end_time timestamp,
  is_enable varchar, update_control_id varchar DEFAULT sys_guid(), batch_order_schedule_id varchar, base_series_id varchar, creator varchar, created_date timestamp,
  last_updated_date timestamp DEFAULT localtimestamp(0), sdp_user_id varchar, sdp_org_id varchar);
CREATE TABLE t_ve_db_big_purorder_audit (car_config_id varchar, car_color_id varchar, car_incolor_id varchar, dlr_id varchar, is_enable varchar,
  car_brand_code varchar, big_purorder_audit_id varchar, update_control_id varchar, last_updated_date timestamp, modifier varchar,
  created_date timestamp, creator varchar);
CREATE TABLE t_ve_db_bigareaandprovince (is_enable varchar, province_id varchar, big_area_id varchar, bigarea_province_id varchar,
  car_brand_code varchar);
CREATE TABLE t_ve_db_bill_node_set (node_set_id varchar, pre_node varchar, cur_node varchar, bill_type varchar, dlr_id varchar,
  car_brand_code varchar, creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp, is_enable varchar,
  update_control_id varchar);
CREATE TABLE t_ve_db_car_config_pri_log (config_priority_id varchar, dlr_id varchar, car_config_id varchar, creator varchar, created_date timestamp,
  modifier varchar, last_updated_date timestamp, is_enable varchar, update_control_id varchar);
CREATE TABLE t_ve_db_car_config_priority (dlr_id varchar, car_config_id varchar, is_enable varchar, config_priority_id varchar, creator varchar,
  created_date timestamp, modifier varchar, last_updated_date timestamp, update_control_id varchar);
CREATE TABLE t_ve_db_car_sale_price (car_config_id varchar, car_color_id varchar, car_incolor_id varchar, is_enable varchar, net_sale_price numeric,
  dlr_id varchar, is_persent_acce varchar, acce_persent varchar, update_control_id varchar, lowest_price numeric, power_lowest_price numeric,
  invoice_limit_price numeric, insure_persent numeric, member_price numeric, end_date timestamp, last_updated_date timestamp,
  is_persent_insure varchar, carno_price numeric, imputed_price numeric, begin_date timestamp, modifier varchar, car_sale_price_id varchar,
  car_brand_code varchar, creator varchar, created_date timestamp);
CREATE TABLE t_ve_db_car_stock_area (car_stock_area_id varchar, car_stock_house_id varchar, car_area_code varchar, car_house_code varchar,
  car_area_name varchar, remark varchar, is_enable varchar, update_control_id varchar, auto_recover_tag varchar, car_area_manager varchar,
  created_date timestamp, modifier varchar, last_updated_date timestamp, creator varchar);
CREATE TABLE t_ve_db_car_stock_brand_rf (car_brand_code varchar, is_hidden varchar, df_change_store varchar, car_stock_brand_rf_id varchar,
  update_control_id varchar, car_stock_house_id varchar, is_enable varchar, modifier varchar, last_updated_date timestamp);
CREATE TABLE t_ve_db_car_stock_priority (car_stock_house_id varchar, creator varchar, created_date timestamp, update_control_id varchar,
  is_enable varchar, car_brand_code varchar, dlr_id varchar, stock_priority_id varchar, priority varchar, store_show_status varchar, remark varchar,
  sdp_user_id varchar, sdp_org_id varchar, modifier varchar, last_updated_date timestamp);
CREATE TABLE t_ve_db_car_stock_priority_log (stock_priority_id varchar, car_stock_house_id varchar, priority varchar, store_show_status varchar,
  remark varchar, car_brand_code varchar, dlr_id varchar, creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp,
  is_enable varchar, sdp_user_id varchar, sdp_org_id varchar, update_control_id varchar);
CREATE TABLE t_ve_db_carout_base_series (car_brand_code varchar, base_series_id varchar, car_series_id varchar, purcash_types varchar,
  order_types varchar, dlr_id varchar, is_enable varchar, carout_base_series_id varchar, update_control_id varchar, creator varchar,
  created_date timestamp, sdp_user_id varchar, sdp_org_id varchar, modifier varchar, last_updated_date timestamp);
CREATE TABLE t_ve_db_carout_base_series_log (carout_base_series_id varchar, base_series_id varchar, car_series_id varchar, purcash_types varchar,
  order_types varchar, car_brand_code varchar, creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp,
  is_enable varchar, sdp_user_id varchar, sdp_org_id varchar, update_control_id varchar, dlr_id varchar);
CREATE TABLE t_ve_db_carout_config (car_config_id varchar, car_config_code varchar, purcash_types varchar, order_types varchar,
  car_brand_code varchar, dlr_id varchar, is_enable varchar, carout_config_id varchar, update_control_id varchar, creator varchar,
  created_date timestamp, small_car_type_code varchar, base_series_id varchar, car_series_id varchar, sdp_user_id varchar, sdp_org_id varchar,
  modifier varchar, last_updated_date timestamp);
CREATE TABLE t_ve_db_carout_config_log (carout_config_id varchar, car_config_id varchar, car_config_code varchar, small_car_type_code varchar,
  base_series_id varchar, car_series_id varchar, purcash_types varchar, order_types varchar, car_brand_code varchar, creator varchar,
  created_date timestamp, modifier varchar, last_updated_date timestamp, is_enable varchar, sdp_user_id varchar, sdp_org_id varchar,
  update_control_id varchar, dlr_id varchar);
CREATE TABLE t_ve_db_carout_time_set (car_brand_code varchar, is_enable varchar, runtime timestamp, creator varchar, created_date timestamp,
  sdp_user_id varchar, sdp_org_id varchar, update_control_id varchar, carout_time_set_id varchar, modifier varchar, last_updated_date timestamp);
CREATE TABLE t_ve_db_carout_time_set_log (carout_time_set_id varchar, runtime varchar, car_brand_code varchar, creator varchar,
  created_date timestamp, modifier varchar, last_updated_date timestamp, is_enable varchar, sdp_user_id varchar, sdp_org_id varchar,
  update_control_id varchar);
CREATE TABLE t_ve_db_cartype_house (car_config_id varchar, car_brand_code varchar, car_stock_house_id varchar, cartype_house_id varchar,
  update_control_id varchar, is_enable varchar, creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp);
CREATE TABLE t_ve_db_city_house_d (city_house_m_id varchar, car_stock_house_id varchar, city_house_d_id varchar, update_control_id varchar,
  is_enable varchar, mx_day numeric, car_brand_code varchar, creator varchar, modifier varchar, created_date timestamp, last_updated_date timestamp);
CREATE TABLE t_ve_db_city_house_d_log (city_house_d_id varchar, city_house_m_id varchar, dlr_id varchar, mx_day numeric, car_brand_code varchar,
  creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp, is_enable varchar, update_control_id varchar);
CREATE TABLE t_ve_db_city_house_m (city_house_m_id varchar, car_stock_house_id varchar, city_dlr_group_name varchar, matching_board_num numeric,
  car_brand_code varchar, creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp, is_enable varchar,
  update_control_id varchar);
CREATE TABLE t_ve_db_city_house_m_log (city_house_m_id varchar, car_stock_house_id varchar, city_dlr_group_name varchar, matching_board_num numeric,
  car_brand_code varchar, creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp, is_enable varchar,
  update_control_id varchar);
CREATE TABLE t_ve_db_delivery_set (carout_set_id varchar, pre_delivery_dyas varchar, delivery_num numeric, is_enable varchar, created_date timestamp,
  creator varchar, last_updated_date timestamp, modifier varchar, sdp_user_id varchar, sdp_org_id varchar, update_control_id varchar, dlr_id varchar,
  car_brand_code varchar);
CREATE TABLE t_ve_db_delivery_time_limit (delivery_time_limit_id varchar, is_enable varchar, delivery_begin_time timestamp,
  delivery_end_time timestamp, limit_delivery_begin_time timestamp, limit_delivery_end_time timestamp, created_date timestamp, creator varchar,
  last_updated_date timestamp, modifier varchar, sdp_user_id varchar, sdp_org_id varchar, update_control_id varchar, dlr_id varchar,
  car_brand_code varchar);
CREATE TABLE t_ve_db_delivery_time_limit_l (delivery_time_limit_id varchar, dlr_id varchar, limit_delivery_begin_time timestamp,
  limit_delivery_end_time timestamp, delivery_begin_time timestamp, delivery_end_time timestamp, car_brand_code varchar, creator varchar,
  created_date timestamp, modifier varchar, last_updated_date timestamp, is_enable varchar, sdp_user_id varchar, sdp_org_id varchar,
  update_control_id varchar);
CREATE TABLE t_ve_db_dlc_extend_warn (extend_day numeric, stock_house_id varchar, dlr_id varchar, is_enable varchar, car_brand_code varchar,
  warn_day numeric, dlc_extend_warn_id varchar, update_control_id varchar, modifier varchar, last_updated_date timestamp, creator varchar,
  created_date timestamp);
CREATE TABLE t_ve_db_dlr_bank (bank_id varchar, bank_code varchar, bank_name varchar, bank_addr varchar, order_no varchar, bank_type_id varchar,
  finance_org_type_id varchar, dlr_id varchar, last_updated_date timestamp, modifier varchar, is_enable varchar, update_control_id varchar,
  creator varchar);
CREATE TABLE t_ve_db_dlr_bank_accounts (account_type_id varchar, account_code varchar, account_use varchar, order_no varchar, bank_id varchar,
  is_enable varchar, dlr_id varchar, last_updated_date timestamp, modifier varchar, update_control_id varchar, bank_account_id varchar,
  bank_code varchar, creator varchar);
CREATE TABLE t_ve_db_dlr_invo_limit (dlr_invo_limit_id varchar, dlr_id varchar, invoice_amount numeric, invoice_item varchar, model_name varchar,
  car_brand_code varchar, creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp, is_enable varchar,
  sdp_user_id varchar, sdp_org_id varchar, update_control_id varchar, limit_receive_precent varchar);
CREATE TABLE t_ve_db_dlr_prot_set (dlr_prot_id varchar, car_stock_house_id varchar, small_batch_code varchar, ccc_code varchar,
  small_place_code varchar, ccc_place_code varchar, is_enable varchar, update_control_id varchar, modifier varchar, last_updated_date timestamp,
  creator varchar, created_date timestamp);
CREATE TABLE t_ve_db_dlr_prot_set_d (dlr_id varchar, dlr_prot_id varchar, is_enable varchar, port_type varchar, modifier varchar,
  last_updated_date timestamp, update_control_id varchar, dlr_prot_d_id varchar, creator varchar, created_date timestamp);
CREATE TABLE t_ve_db_dlr_prot_set_log (dlr_prot_id varchar, car_stock_house_id varchar, small_batch_code varchar, ccc_code varchar,
  small_place_code varchar, ccc_place_code varchar, creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp,
  is_enable varchar, update_control_id varchar);
CREATE TABLE t_ve_db_dlr_return_number (return_num_id varchar, dlr_id varchar, car_brand_code varchar, total_num numeric, effect_year_month varchar,
  creator varchar, modifier varchar, is_enable varchar, last_updated_date timestamp, update_control_id varchar, used_num numeric);
CREATE TABLE t_ve_db_dlr_stock_cycle (stock_cycle varchar, car_brand_code varchar, dlr_id varchar, dlr_stock_cycle_id varchar,
  update_control_id varchar, modifier varchar, last_updated_date timestamp, creator varchar, created_date timestamp, is_enable varchar);
CREATE TABLE t_ve_db_factory_house (car_stock_house_id varchar, factory_type_code varchar, house_priority varchar, is_enable varchar,
  factory_house_id varchar, creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp, update_control_id varchar);
CREATE TABLE t_ve_db_free_assign_auto_log (free_assign_auto_run_id varchar, runtime varchar, car_brand_code varchar, creator varchar,
  created_date timestamp, modifier varchar, last_updated_date timestamp, is_enable varchar, update_control_id varchar);
CREATE TABLE t_ve_db_free_assign_auto_run (runtime timestamp, is_enable varchar, car_brand_code varchar, free_assign_auto_run_id varchar,
  creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp, update_control_id varchar);
CREATE TABLE t_ve_db_free_break (dlr_id varchar, free_break_id varchar, due_warn_days numeric, break_warn_days numeric, break_limit_days numeric,
  is_enable varchar, update_control_id varchar, car_brand_code varchar, modifier varchar, last_updated_date timestamp, creator varchar,
  created_date timestamp);
CREATE TABLE t_ve_db_free_break_order (dlr_id varchar, break_qcstatus varchar, break_cfstatus varchar, modifier varchar, last_updated_date timestamp,
  break_year varchar, break_times varchar, free_break_order_id varchar, break_begin_date timestamp, break_end_date timestamp, remark varchar);
CREATE TABLE t_ve_db_free_punish (free_punish_id varchar, punish_rate numeric, break_times varchar, car_brand_code varchar,
  update_control_id varchar, is_enable varchar, modifier varchar, last_updated_date timestamp, creator varchar, created_date timestamp);
CREATE TABLE t_ve_db_free_punish_log (free_punish_id varchar, punish_rate numeric, break_times varchar, car_brand_code varchar, creator varchar,
  created_date timestamp, modifier varchar, last_updated_date timestamp, is_enable varchar, update_control_id varchar);
CREATE TABLE t_ve_db_import_delivery_set (import_delivery_set_id varchar, car_config_id varchar, product_cycle varchar, customs_cycle varchar,
  deduct_cycle varchar, tran_time timestamp, attribute1 varchar, attribute2 varchar, attribute3 varchar, car_brand_code varchar, is_enable varchar,
  update_control_id varchar, modifier varchar, last_updated_date timestamp, creator varchar);
CREATE TABLE t_ve_db_important_cartype (important_cartype_id varchar, creator varchar, created_date timestamp, update_control_id varchar,
  is_enable varchar, car_config_id varchar, car_brand_code varchar, iscolor varchar, isincolor varchar, sdp_user_id varchar, sdp_org_id varchar,
  modifier varchar, last_updated_date timestamp);
CREATE TABLE t_ve_db_important_cartype_log (important_cartype_id varchar, car_config_id varchar, iscolor varchar, isincolor varchar,
  car_brand_code varchar, creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp, is_enable varchar,
  sdp_user_id varchar, sdp_org_id varchar, update_control_id varchar);
CREATE TABLE t_ve_db_limitr_eason (car_brand_code varchar, limitr_eason varchar, limitr_eason_id varchar, is_enable varchar,
  update_control_id varchar, modifier varchar, last_updated_date timestamp, created_date timestamp, creator varchar);
CREATE TABLE t_ve_db_no2_assign_set (no2_assign_id varchar, order_type_id varchar, car_brand_code varchar, switch_set varchar,
  update_control_id varchar, is_enable varchar, modifier varchar);
CREATE TABLE t_ve_db_ocf_cancel_order_range (cancel_order_range_id varchar, base_series_id varchar, destine_begin_time timestamp,
  destine_end_time timestamp, cancel_days numeric, is_enable varchar, update_control_id varchar, last_updated_date timestamp, creator varchar,
  created_date timestamp, modifier varchar);
CREATE TABLE t_ve_db_ocf_cancel_time (ocf_cancel_time_id varchar, week_days numeric, car_brand_code varchar, operation_begin_time timestamp,
  operation_end_time timestamp, creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp, is_enable varchar,
  update_control_id varchar);
CREATE TABLE t_ve_db_order_car_config_log (order_car_config_id varchar, car_config_id varchar, car_config_code varchar, car_color_id varchar,
  car_incolor_id varchar, is_order_car_config varchar, order_types varchar, is_enable varchar, creator varchar, modifier varchar,
  car_brand_code varchar, update_control_id varchar);
CREATE TABLE t_ve_db_order_confirm (order_confirm_id varchar, time_type varchar, begin_date timestamp, end_date timestamp, car_brand_code varchar,
  is_enable varchar, update_control_id varchar, creator varchar, created_date timestamp, sdp_user_id varchar, sdp_org_id varchar, modifier varchar,
  last_updated_date timestamp);
CREATE TABLE t_ve_db_order_confirm_log (order_confirm_id varchar, time_type varchar, begin_date timestamp, end_date timestamp,
  car_brand_code varchar, creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp, is_enable varchar,
  sdp_user_id varchar, sdp_org_id varchar, update_control_id varchar);
CREATE TABLE t_ve_db_order_purcash_type (order_purcash_id varchar, is_enable varchar, update_control_id varchar, car_brand_code varchar,
  order_type_id varchar, purcash_type_id varchar, modifier varchar, last_updated_date timestamp, creator varchar, created_date timestamp);
CREATE TABLE t_ve_db_order_type_brand_log (order_type_brand_id varchar, order_type_id varchar, dis_order varchar, carout_order varchar, isc varchar,
  isdis varchar, iscarout varchar, remark varchar, isout varchar, is_online_status varchar, is_batch_status varchar, car_brand_code varchar,
  reject_set varchar, store_cash_dlr_set varchar, creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp,
  is_enable varchar, sdp_user_id varchar, sdp_org_id varchar, update_control_id varchar);
CREATE TABLE t_ve_db_org_checkgroup (checkgroup_id varchar, checkgroup_name varchar, car_brand_code varchar, is_enable varchar,
  update_control_id varchar, modifier varchar, last_updated_date timestamp, creator varchar, created_date timestamp);
CREATE TABLE t_ve_db_org_checkgroup_d (dlr_id varchar, checkgroup_id varchar, checkgroup_dlr_id varchar, creator varchar, created_date timestamp,
  modifier varchar, last_updated_date timestamp, is_enable varchar, update_control_id varchar);
CREATE TABLE t_ve_db_org_order_type (order_type_id varchar, car_brand_code varchar, org_order_type_id varchar, update_control_id varchar,
  dlr_id varchar, is_enable varchar, created_date timestamp, creator varchar, last_updated_date timestamp, modifier varchar);
CREATE TABLE t_ve_db_org_purcash_type (purcash_type_id varchar, car_brand_code varchar, org_purcash_type_id varchar, update_control_id varchar,
  dlr_id varchar, is_enable varchar, created_date timestamp, creator varchar, last_updated_date timestamp, modifier varchar);
CREATE TABLE t_ve_db_othinv_popedom (car_brand_code varchar, othinv_popedom_id varchar, inv_oth_type_id varchar, inv_oth_item_id varchar,
  fun_auth varchar, user_id varchar, update_control_id varchar, is_enable varchar, emp_id varchar, last_updated_date timestamp, user_name varchar,
  creator varchar, created_date timestamp, modifier varchar, sdp_user_id varchar, sdp_org_id varchar);
CREATE TABLE t_ve_db_pact_company (comp_full_name varchar, comp_short_name varchar, guno varchar, service_type varchar, car_brand_code varchar,
  comp_addr varchar, dlr_id varchar, pact_company_id varchar, pact_comp_type varchar, pact_beg_date timestamp, pact_end_date timestamp,
  is_enable varchar, principal_name varchar, comp_tel varchar, distence_dlr varchar, distence_near_dlr varchar, delivery_count numeric,
  service_brand varchar, update_control_id varchar, cust_id varchar, created_date timestamp, inv_bank varchar, inv_account varchar,
  account_balance numeric, policy_company_code varchar, creator varchar, modifier varchar);
CREATE TABLE t_ve_db_pre_delivery_day_set (delivery_day_set_id varchar, ca_waring_day numeric, sale_manage_waring_day numeric,
  manager_waring_day numeric, car_brand_code varchar, is_enable varchar, update_control_id varchar, dlr_id varchar, modifier varchar,
  last_updated_date timestamp, creator varchar);
CREATE TABLE t_ve_db_pre_delivery_warning (pre_delivery_warning_id varchar, dlr_id varchar, alert_days numeric, creator varchar,
  created_date timestamp, modifier varchar, last_updated_date timestamp, is_enable varchar, update_control_id varchar, car_brand_code varchar);
CREATE TABLE t_ve_db_purcash_type_brand_log (purcash_type_brand_id varchar, purcash_type_id varchar, bail_type varchar, buy_flag varchar,
  car_brand_code varchar, message_send varchar, cancel_day numeric, carout_priortiy varchar, freeze_amount_type varchar, creator varchar,
  created_date timestamp, modifier varchar, last_updated_date timestamp, is_enable varchar, sdp_user_id varchar, sdp_org_id varchar,
  update_control_id varchar);
CREATE TABLE t_ve_db_replace_car_config (car_config_id varchar, update_control_id varchar, is_enable varchar, replace_level varchar,
  car_brand_code varchar, rp_car_config_id varchar, rp_car_config_code varchar, car_config_code varchar, replace_car_config_id varchar,
  creator varchar, modifier varchar, last_updated_date timestamp, created_date timestamp, sdp_user_id varchar, sdp_org_id varchar);
CREATE TABLE t_ve_db_replace_car_config_log (replace_car_config_id varchar, car_config_id varchar, car_config_code varchar, rp_car_config_id varchar,
  rp_car_config_code varchar, replace_level varchar, car_brand_code varchar, creator varchar, created_date timestamp, modifier varchar,
  last_updated_date timestamp, is_enable varchar, sdp_user_id varchar, sdp_org_id varchar, update_control_id varchar);
CREATE TABLE t_ve_db_rpt_delivery_his (dlr_id varchar, car_series_id varchar, base_series_id varchar, car_delivery_num numeric,
  car_delivery_yearmth varchar);
CREATE TABLE t_ve_db_sale_return_time_limit (car_brand_code varchar, sale_return_time_limit_id varchar, dlr_id varchar,
  sale_return_begin_date timestamp, sale_return_end_date timestamp, limit_sale_return_begin_date timestamp, limit_sale_return_end_date timestamp,
  sale_return_limit_enable varchar, creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp, is_enable varchar,
  update_control_id varchar);
CREATE TABLE t_ve_db_store_cash_dealer (modifier varchar, last_updated_date timestamp, update_control_id varchar, is_enable varchar, dlr_id varchar,
  car_stock_house_id varchar, purcash_type_id varchar, base_series_id varchar, car_brand_code varchar, store_cash_dealer_id varchar, creator varchar,
  created_date timestamp);
CREATE TABLE t_ve_db_store_cash_dealer_log (store_cash_dealer_log_id varchar, car_stock_house_id varchar, purcash_type_id varchar,
  base_series_id varchar, dlr_id varchar, car_brand_code varchar, operate_type varchar, creator varchar, modifier varchar, is_enable varchar,
  created_date timestamp, last_updated_date timestamp, update_control_id varchar);
CREATE TABLE t_ve_db_target_type (target_type_name varchar, target_type_id varchar, is_enable varchar, is_num varchar, car_brand_code varchar,
  carry_unit varchar, is_statistics varchar, update_control_id varchar, modifier varchar, last_updated_date timestamp, creator varchar,
  created_date timestamp);
CREATE TABLE t_ve_db_transfer_popedom_set (transfer_popedom_type varchar, transfer_popedom_id varchar, update_control_id varchar, emp_id varchar,
  creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp, is_enable varchar);
CREATE TABLE t_ve_db_transferarea (area_name varchar, area_id varchar, is_enable varchar, car_brand_code varchar, update_control_id varchar,
  area_code varchar, creator varchar, modifier varchar);
CREATE TABLE t_ve_db_transfersetinfo (distributetime_id varchar, weekday varchar, transfertime timestamp, car_brand_code varchar, creator varchar,
  created_date timestamp, modifier varchar, last_updated_date timestamp, is_enable varchar, sdp_user_id varchar, sdp_org_id varchar,
  update_control_id varchar, distributetime_log_id varchar);
CREATE TABLE t_ve_db_transfersetinfo_log (distributetime_id varchar, weekday varchar, flit_date timestamp, car_brand_code varchar, creator varchar,
  created_date timestamp, modifier varchar, last_updated_date timestamp, is_enable varchar, sdp_user_id varchar, sdp_org_id varchar,
  update_control_id varchar);
CREATE TABLE t_ve_db_userarea_set (bigarea_province_id varchar, user_id varchar, userarea_set_id varchar, car_brand_code varchar, creator varchar,
  modifier varchar, update_control_id varchar, is_enable varchar, created_date timestamp, last_updated_date timestamp);
CREATE TABLE t_ve_db_userdealer_set (user_id varchar, is_enable varchar, dlr_id varchar, userdealer_set_id varchar, car_brand_code varchar,
  creator varchar, modifier varchar);
-- its log takes a copy of each row, in the order DTransferConfigure.SaveUserDlrSet's INSERT ... SELECT gives the columns
CREATE TABLE t_ve_db_userdealer_set_log (userdealer_set_log_id varchar, user_id varchar, dlr_id varchar, car_brand_code varchar, creator varchar,
  created_date timestamp, modifier varchar, last_updated_date timestamp, is_enable varchar, sdp_user_id varchar, sdp_org_id varchar, update_control_id varchar);
CREATE TABLE t_ve_db_usesmallrarea_set (smallarea_id varchar, update_control_id varchar, usersarea_set_id varchar, user_id varchar,
  is_enable varchar, car_brand_code varchar, creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp);
CREATE TABLE t_ve_db_ve_cartype_divide (car_type_name varchar, base_series_id varchar, cartype_divide_id varchar, is_enable varchar,
  car_series_id varchar, car_brand_code varchar, cartype_group_type varchar, update_control_id varchar, modifier varchar,
  last_updated_date timestamp, creator varchar, created_date timestamp, cartype_divide_code varchar, carsaleing_begin varchar,
  carsaleing_end varchar, carsale_end varchar, carsale_begin varchar);
CREATE TABLE t_ve_db_ve_cartype_divide_d (is_enable varchar, assess_rate numeric, cartype_divide_d_id varchar, update_control_id varchar,
  cartype_divide_id varchar, car_config_id varchar, modifier varchar, last_updated_date timestamp, car_config_code varchar, car_brand_code varchar,
  creator varchar, created_date timestamp);
CREATE TABLE t_ve_db_ve_org_car_config (dlr_id varchar, car_config_id varchar, is_enable varchar, car_brand_code varchar, org_car_config_id varchar,
  is_can_sale varchar, last_updated_date timestamp, update_control_id varchar, creator varchar, modifier varchar, created_date timestamp,
  pname varchar, solveria_product_code varchar, supply_status varchar, config_code varchar, adapt_climate varchar, barcode varchar,
  factory_code varchar, power_type varchar, let_standard varchar, speed_type varchar, car_push varchar);
CREATE TABLE t_ve_db_vin_display_switch (display_before_store varchar, display_before_pay numeric, vin_display_switch_id varchar,
  update_control_id varchar, dlr_id varchar, car_brand_code varchar, is_enable varchar, modifier varchar, last_updated_date timestamp,
  creator varchar, created_date timestamp);
CREATE TABLE t_ve_db_vip_colum (is_enable varchar, car_brand_code varchar, colum_name varchar, modifier varchar, last_updated_date timestamp,
  vip_colum_id varchar, update_control_id varchar, colum_order_no varchar, colum_value numeric, colum_code varchar, creator varchar);
CREATE TABLE t_ve_db_zcolumn (column_id varchar, zcolumn_type varchar, zcolumn_name varchar, order_no varchar, update_control_id varchar,
  is_enable varchar, last_updated_date timestamp, modifier varchar, creator varchar);
CREATE TABLE t_ve_db_zone_switch (zone_switch_id varchar, assign_switch varchar, is_enable varchar, update_control_id varchar,
  base_series_id varchar, area_id varchar, creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp);
CREATE TABLE t_ve_db_zone_user_set (area_id varchar, user_id varchar, car_brand_code varchar, zone_user_set_id varchar, is_enable varchar,
  creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp, update_control_id varchar);
CREATE TABLE t_ve_dlr_car_store (is_enable varchar, car_stock_place_id varchar, car_stock_area_id varchar, car_stock_house_id varchar,
  move_state varchar, update_control_id varchar, vin varchar, dlr_id varchar, pre_move_state varchar, last_updated_date timestamp, modifier varchar,
  assign_state varchar, assign_order_code varchar, car_id varchar, car_store_id varchar, pdi_limit numeric, discard_type varchar,
  discard_date timestamp, discard_set varchar, discard_desc varchar, over_store_limit numeric, logistics_limit numeric,
  shift_out_stock_limit numeric, lease_limit numeric, dlr_code varchar, creator varchar, created_date timestamp, sdp_user_id varchar,
  sdp_org_id varchar, offline_per_date timestamp, vls_offline_date timestamp, dfdlc_flag varchar, df_move_flag varchar, host_quality_state varchar,
  host_limit_state varchar, host_limitr_eason_id varchar, if_online varchar, first_pre_instock_date timestamp, last_pre_instock_date timestamp,
  assing_code varchar, assign_date timestamp, assing_person varchar, assign_flag varchar, assign_pro_flag varchar, out_comfirm_date timestamp,
  first_in_hoststock_date timestamp, last_in_hoststock_date timestamp, first_out_hoststock_date timestamp, last_out_hoststock_date timestamp,
  first_in_dlrstock_date timestamp, last_in_dlrstock_date timestamp, first_out_dlrstock_date timestamp, last_out_dlrstock_date timestamp,
  is_specital_price varchar, specital_price numeric, with_tax_cost numeric, tax_rate numeric, no_tax_cost numeric, dlr_limit_state varchar,
  dlr_limit_desc varchar, fi_state varchar, dlr_quality_state varchar, remark varchar, long_store_limit numeric, dlr_check_date timestamp,
  car_cost_limit numeric, limit_eason_remark varchar, ocf_flag varchar, act_flag varchar, house_dlr_id varchar, area_id varchar, dissign varchar,
  etpt_car varchar, sale_channels varchar);
CREATE TABLE v_cyvatra_dlr_info (big_area_name varchar, province_name varchar, city_name varchar, dlr_short_name varchar, car_brand_cn varchar,
  dlr_id varchar, car_brand_code varchar);
CREATE TABLE v_cyvatra_dlr_sale_brand_info (car_sale_brand_code varchar, car_sale_brand_cn varchar, area_name varchar, big_area_name varchar,
  small_area_name varchar, province_name varchar, city_name varchar, dlr_id varchar, dlr_code varchar, dlr_short_name varchar, org_type varchar,
  order_no varchar, zone_order_no varchar, big_area_order_no varchar, small_area_order_no varchar, province_order_no varchar, city_order_no varchar,
  dlr_order_no varchar, area_id varchar, big_area_id varchar, province_id varchar, city_id varchar, is_enable varchar, free_break_id varchar,
  area_code varchar, big_area_code varchar, small_area_id varchar, small_area_code varchar, province_code varchar, city_code varchar,
  car_brand_cn varchar, dlr_full_name varchar);
CREATE TABLE v_cyvatra_org_brand_relation (dlr_id varchar, car_brand_code varchar, relation_type varchar, org_name varchar, org_type varchar,
  org_id varchar);
CREATE TABLE v_cyvatra_ve_area_brand (area_id varchar, area_name varchar, car_brand_code varchar, companyid varchar);
CREATE TABLE v_ve_base_baseseries (base_series_id varchar, base_car_series_cn varchar, base_car_series_cncode varchar, car_series_id varchar,
  car_series_code varchar, car_series_cn varchar, car_series_cncode varchar, car_brand_cn varchar, car_brand_code varchar, is_enable varchar,
  car_series_en varchar, base_series_code varchar, base_car_series_en varchar, update_control_id varchar, sap_carseries_code varchar,
  series_order_no varchar, base_series_order_no varchar);
CREATE TABLE v_ve_base_cartypeconfig_mv (car_brand_cn varchar, car_config_code varchar, car_series_cncode varchar, base_car_series_cncode varchar,
  small_car_type_cn varchar, car_config_id varchar, is_enable varchar, car_series_id varchar, base_series_id varchar, car_brand_code varchar,
  supply_status varchar, base_series_code varchar, small_car_type_code varchar, car_series_code varchar, car_series_cn varchar,
  base_car_series_cn varchar, car_config_cn varchar, series_order_no varchar, base_series_order_no varchar, small_car_type_order_no varchar,
  car_config_order_no varchar, car_push varchar, let_standard varchar, speed_type varchar, dlr_id varchar, car_color_namecode varchar,
  car_incolor_namecode varchar, year varchar, month varchar, day varchar, let_standard_cn varchar, speed_type_cn varchar, big_area_order_no varchar,
  small_area_order_no varchar, city_order_no varchar, dlr_order_no varchar, car_series_order_no varchar, small_car_type_id varchar);
CREATE TABLE v_ve_base_cartypeconfigcolor (car_color_id varchar, car_incolor_id varchar, car_config_id varchar, car_brand_code varchar,
  small_car_type_cn varchar, car_brand_cn varchar, car_series_code varchar, base_series_code varchar, car_config_code varchar,
  car_color_code varchar, small_car_type_code varchar, series_order_no varchar, base_series_order_no varchar, car_config_order_no varchar,
  car_color_name varchar, supply_status varchar, car_color_namecode varchar, base_series_id varchar, base_series_cncode varchar,
  car_series_id varchar, car_series_cncode varchar, car_incolor_name varchar, is_enable varchar, incolor_is_enable varchar, color_is_enable varchar,
  car_incolor_namecode varchar, small_car_type_order_no varchar, car_series_cn varchar, base_car_series_cn varchar, speed_type_cn varchar,
  car_incolor_code varchar, colorprice numeric, car_config_cn varchar, car_push varchar, incolorprice numeric, transfertype varchar,
  transferarea varchar, small_car_type_id varchar);
CREATE TABLE v_ve_bu_deliver_feat_report (delivery_qty numeric, dlr_id varchar, car_config_id varchar, car_brand_code varchar,
  delivery_date timestamp, vin varchar, feat_type varchar, del_type varchar, order_code varchar, car_color_id varchar, car_incolor_id varchar,
  ca_emp_id varchar, sale_order_date timestamp);
CREATE TABLE v_ve_produce (org_car_config_id varchar, car_brand_code varchar, car_brand_cn varchar, car_config_id varchar, car_config_code varchar,
  supply_status varchar, power_type varchar, car_color_id varchar, car_color_code varchar, car_color_name varchar, car_color_namecode varchar,
  car_incolor_id varchar, car_incolor_code varchar, car_incolor_name varchar, car_incolor_namecode varchar, dlr_id varchar, net_sale_price numeric,
  imputed_price numeric, small_car_type_code varchar, small_car_type_cn varchar, base_series_code varchar, base_series_cncode varchar,
  car_series_code varchar, car_series_cncode varchar, car_series_name varchar, base_series_name varchar, base_series_id varchar,
  car_series_id varchar, car_cost numeric, car_sale_price numeric, colorprice numeric, incolorprice numeric, carrprice numeric, dlrpurprice numeric,
  subsidy varchar, is_enable varchar, color_is_enable varchar, incolor_is_enable varchar, car_config_cn varchar, car_push varchar,
  series_order_no varchar, base_series_order_no varchar, car_config_order_no varchar, speed_type_cn varchar, adapt_climate_cn varchar,
  std_car_id varchar, large_car_type_id varchar, small_car_type_id varchar, is_can_sale varchar, invoice_limit_price numeric,
  small_car_type_order_no varchar);
-- 006 BigCustomer
CREATE TABLE t_mdm_car_color (car_color_name varchar, car_color_id varchar, is_enable varchar, car_color_code varchar, car_brand_code varchar,
  supply_status varchar, update_control_id varchar, creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp,
  vin varchar);
CREATE TABLE t_mdm_car_incolor (car_incolor_name varchar, car_incolor_id varchar, is_enable varchar, car_incolor_code varchar,
  car_brand_code varchar, supply_status varchar, update_control_id varchar, creator varchar, created_date timestamp, modifier varchar,
  last_updated_date timestamp);
CREATE TABLE t_ve_bu_bc_authorization (authorization_id varchar, authorization_code varchar, authorization_status varchar,
  authorization_begin_date timestamp, authorization_end_date timestamp, bc_apply_status varchar, dlr_id varchar, apply_date timestamp,
  apply_user varchar, audit_date timestamp, audit_user varchar, audit_remark varchar, intent_cust_id varchar, purchase_company_name varchar,
  purchase_company_property varchar, addr_province varchar, addr_city varchar, addr_county varchar, addr_street varchar, link_man varchar,
  link_man_dept varchar, link_man_station varchar, link_tel varchar, link_mobile varchar, use_company_name varchar, use_company_property varchar,
  is_open_tender varchar, use_property varchar, is_sub_net_sale varchar, is_attend_tender varchar, relation_dlr varchar,
  relation_dlr_attention varchar, most_pre_amount numeric, compete_car_info varchar, remark varchar, is_enable varchar, update_control_id varchar,
  created_date timestamp, creator varchar, modifier varchar, last_updated_date timestamp);
CREATE TABLE t_ve_bu_bc_data_square (bc_apply_status varchar, bc_square_status varchar, authorization_code varchar, data_square_id varchar,
  file_path varchar, apply_date timestamp, apply_user varchar, audit_date timestamp, audit_user varchar, audit_remark varchar,
  recheck_date timestamp, recheck_user varchar, recheck_remark varchar, bc_square_date timestamp, bc_square_user varchar, bc_square_remark varchar,
  bc_square_amount numeric, is_enable varchar, update_control_id varchar, vin_list_d_id varchar, vin_list_id varchar, dlr_id varchar,
  creator varchar, modifier varchar, last_updated_date timestamp);
CREATE TABLE t_ve_bu_bc_dlr_policy (bc_apply_status varchar, authorization_code varchar, dlr_policy_id varchar, update_control_id varchar,
  dlr_id varchar, apply_user varchar, apply_date timestamp, audit_user varchar, audit_date timestamp, audit_remark varchar,
  policy_begin_time timestamp, policy_end_time timestamp, recheck_date timestamp, recheck_user varchar, recheck_remark varchar, record_user varchar,
  record_date timestamp, record_remark varchar, apply_content varchar, file_path varchar, is_enable varchar, created_date timestamp, creator varchar,
  modifier varchar, last_updated_date timestamp);
CREATE TABLE t_ve_bu_bc_dlr_policy_d (authorization_code varchar, basic_policy_id varchar, dlr_policy_d_id varchar, dlr_policy_id varchar,
  basic_policy_type varchar, basic_policy_content varchar, policy_value numeric, policy_car_config_id varchar, update_control_id varchar,
  is_enable varchar, basic_policy_code varchar, creator varchar, modifier varchar, last_updated_date timestamp);
CREATE TABLE t_ve_bu_bc_purchase_info (purchase_info_id varchar, relate_bc_bill_type varchar, relat_bc_bill_id varchar, car_config_id varchar,
  car_color_id varchar, car_incolor_id varchar, original_price numeric, purchase_fact_prcie numeric, pur_qty numeric, creator varchar,
  created_date timestamp DEFAULT localtimestamp(0), modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0), is_enable varchar DEFAULT '1', sdp_user_id varchar, sdp_org_id varchar,
  update_control_id varchar DEFAULT sys_guid(), dlr_sale_price numeric, local_tp_price numeric, allow_pur_price numeric);
CREATE TABLE t_ve_bu_bc_vin_list (bc_apply_status varchar, bc_square_status varchar, authorization_code varchar, update_control_id varchar,
  vin_list_id varchar, dlr_id varchar, is_enable varchar, apply_date timestamp, apply_user varchar, audit_date timestamp, audit_user varchar,
  audit_remark varchar, bc_square_date timestamp, bc_square_user varchar, bc_square_remark varchar, created_date timestamp, creator varchar,
  modifier varchar, last_updated_date timestamp);
CREATE TABLE t_ve_bu_bc_vin_list_d (vin_list_d_id varchar, vin_list_id varchar, delivery_date timestamp, vin varchar, authorization_code varchar,
  car_config_id varchar, car_color_id varchar, car_incolor_id varchar, sale_order_d_id varchar, is_enable varchar, bc_apply_status varchar,
  created_date timestamp, sale_contract_code varchar, fact_prcie varchar, bc_square_status varchar, bc_square_date timestamp, bc_square_user varchar,
  bc_square_remark varchar, modifier varchar, last_updated_date timestamp, update_control_id varchar, delivery_order_id varchar, car_id varchar,
  creator varchar);
CREATE TABLE t_ve_bu_delivery_order (delivery_order_id varchar, delivery_code varchar, delivery_date timestamp, vin varchar, sale_order_d_id varchar,
  pre_delivery_date timestamp, pdi_emp_id varchar, car_user varchar, is_all_cert varchar, hope_type varchar, sale_price numeric,
  is_change_owner varchar, invoice_date timestamp, sa_manual_code varchar, car_brand_code varchar, sa_id varchar, sale_manage_id varchar,
  buy_modle varchar, invoice_amount numeric, new_car_prepare_code varchar, sa_manager_code varchar, invoice_no varchar, delivery_status varchar,
  dlr_id varchar, ca_emp_id varchar, delivery_dlr_id varchar, car_cust_id varchar, creator varchar, created_date timestamp, modifier varchar,
  last_updated_date timestamp, is_enable varchar, update_control_id varchar);
CREATE TABLE t_ve_db_bc_basic_policy (basic_policy_id varchar, basic_policy_code varchar, basic_policy_type varchar, basic_policy_content varchar,
  basic_policy_default_value numeric, basic_policy_status varchar, is_by_car_config varchar, car_config_id varchar, basic_policy_description varchar,
  creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp, is_enable varchar, update_control_id varchar);
-- 006 Bill
CREATE TABLE mv_cyvatra_dlr_org_ve (area_name varchar, big_area_name varchar, small_area_name varchar, province_name varchar, city_name varchar,
  dlr_short_name varchar, dlr_id varchar);
CREATE TABLE mv_ve_base_cartypeconfigcolor (base_series_id varchar, car_brand_cn varchar, car_series_cncode varchar, base_series_cncode varchar,
  small_car_type_code varchar, small_car_type_cn varchar, car_config_code varchar, car_color_namecode varchar, car_incolor_namecode varchar,
  car_push varchar, car_config_id varchar, car_color_id varchar, car_incolor_id varchar, supply_status varchar, is_enable varchar,
  color_is_enable varchar, incolor_is_enable varchar);
CREATE TABLE t_fi_bu_car_sale_invoice (invoice_date timestamp, invoice_no varchar, sub_sale_order_code varchar, invoice_state varchar,
  invoice_price numeric, invoice_type varchar, is_enable varchar, dlr_id varchar, vin varchar, car_sale_invoice_id varchar,
  update_control_id varchar, invoice_emp_name varchar, extend_filed_one varchar, contract_no varchar, remark varchar, creator varchar,
  modifier varchar, last_updated_date timestamp);
CREATE TABLE t_ifr_ve_vls_221_his (transport_type_code varchar, assign_no varchar, logistics_exec_code varchar, vin varchar, insert_date timestamp);
CREATE TABLE t_ifr_ve_vls_b12_his (vin varchar, logistics_exec_code varchar, pl3_arrive_prep_date varchar);
CREATE TABLE t_ifs_ve_new_vehicle (vin varchar, customer_code varchar, dlr_code varchar, v_carseries_code varchar, v_carseries_desc varchar,
  v_cartype_code varchar, v_cartype_desc varchar, car_color_code varchar, caroutdate varchar, caruse varchar, last_check_date timestamp,
  accdate varchar, fist_maintain_day numeric, car_no varchar, cust_class_code varchar, cust_name varchar, short_name varchar,
  link_person_name varchar, cert_type varchar, cert_no varchar, gender_code varchar, mobile varchar, home_phone_firstsect varchar,
  home_phone varchar, office_phone_firstsect varchar, office_phone varchar, phone varchar, email varchar, zip varchar, addr_province varchar,
  addr_city varchar, addr_county varchar, addr_street varchar, addr varchar, hobby varchar, birth_date timestamp, job_code varchar, state varchar,
  send_flag varchar, insert_date timestamp, created_date timestamp, creator varchar, remark varchar, saleorderno varchar);
CREATE TABLE t_mdm_car (cust_no varchar, vin varchar, car_brand_code varchar, car_type_code varchar, car_config_code varchar, engine_no varchar,
  car_color_name varchar, qualified_cert_no varchar, delivery_date timestamp, car_license_firstsect varchar, car_license varchar, is_enable varchar);
CREATE TABLE t_mdm_car_series_color (car_series_id varchar, car_color_id varchar, is_enable varchar, car_series_color_id varchar,
  car_color_code varchar, creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp, update_control_id varchar);
CREATE TABLE t_mdm_comp_kind (comp_kind_name varchar, comp_kind_code varchar);
CREATE TABLE t_mdm_cred_type (cred_type_name varchar, cred_type_code varchar);
CREATE TABLE t_mdm_cust_addr (addr_province varchar, addr_city varchar, addr_county varchar, addr_street varchar, cust_no varchar,
  addr_type_code varchar);
CREATE TABLE t_mdm_cust_class (cust_type_name varchar, cust_class_code varchar);
CREATE TABLE t_mdm_dlr_car_pur (vin varchar, pur_dlr_code varchar, dispatch_house_id varchar, pur_freeze_bail numeric, receive_house_id varchar,
  deduct_amount numeric, arrive_date timestamp, invoice_code varchar, invoice_date timestamp, invoice_amount numeric, creator varchar,
  created_date timestamp, modifier varchar, last_updated_date timestamp, is_enable varchar, sdp_user_id varchar, sdp_org_id varchar,
  update_control_id varchar, car_id varchar, car_pur_id varchar, pur_dlr_id varchar, pur_order_d_id varchar, order_type_id varchar,
  pur_total_price numeric, car_config_price numeric, car_color_price numeric, car_incolor_price numeric);
CREATE TABLE t_mdm_dlr_car_service (vin varchar, car_id varchar, car_service_id varchar, update_control_id varchar, is_enable varchar,
  dlr_id varchar, sec_dlr_id varchar, dlr_code varchar, sec_dlr_code varchar, se_car_type_code varchar, sa_id varchar, sale_dlr_code varchar,
  delivery_dlr_code varchar, delivery_date timestamp, invoice_no varchar, invoice_date timestamp, creator varchar, modifier varchar,
  buy_caruse_code varchar, last_updated_date timestamp, se_car_series_code varchar, first_maintain_mileage varchar, first_maintain_date timestamp,
  last_check_date timestamp, car_state varchar, car_service_code varchar, back_number numeric, cust_come_type varchar);
CREATE TABLE t_mdm_dlr_carowner_cust (dlr_cust_no varchar, vin varchar, car_id varchar, is_enable varchar, car_owner_id varchar,
  modify_scence_flag varchar, car_brand_code varchar, intent_cust_no varchar, creator varchar, modifier varchar, car_user_no varchar,
  update_control_id varchar, last_updated_date timestamp);
CREATE TABLE t_mdm_dlr_cust_relation (relation_no varchar, relation_type_code varchar, dlr_cust_no varchar, remark varchar,
  cust_relation_code varchar, is_enable varchar, vin varchar);
CREATE TABLE t_mdm_small_car_type (service_car_type varchar, small_car_type_id varchar, small_car_type_code varchar, small_car_type_cn varchar,
  is_enable varchar, std_car_id varchar, car_brand_code varchar, small_car_type_en varchar, creator varchar, created_date timestamp,
  modifier varchar, last_updated_date timestamp, update_control_id varchar, s_carseries_code varchar);
CREATE TABLE t_mdm_ve_leasehold_car (vin varchar, lh_car_id varchar, hold_time timestamp, hold_status varchar, update_control_id varchar,
  is_enable varchar, netcode varchar, modifier varchar, last_updated_date timestamp, sec_netcode varchar);
CREATE TABLE t_se_db_acce (acce_discount numeric, acce_code varchar, dlr_id varchar, acce_id varchar, low_discount numeric, acce_name varchar,
  acce_amount numeric, created_date timestamp);
CREATE TABLE t_se_db_acce_part (sale_user_part_amount numeric, part_no varchar, acce_id varchar);
CREATE TABLE t_ve_bu_bill_change (bill_change_id varchar, bill_type varchar, dlr_id varchar, bill_id varchar, bill_code varchar,
  before_status varchar, after_status varchar, remark varchar, car_brand_code varchar, creator varchar, modifier varchar, created_date timestamp);
CREATE TABLE t_ve_bu_car_express (pur_order_code varchar, vin varchar, express_comp varchar, express_no varchar, express_time timestamp,
  is_enable varchar);
CREATE TABLE t_ve_bu_car_rfid (vin varchar, rfid varchar, dlr_id varchar, rfid_switch varchar, is_enable varchar, car_brand_code varchar,
  last_updated_date timestamp, modifier varchar, reason_code varchar, car_rfid_id varchar, creator varchar, created_date timestamp,
  sdp_user_id varchar, sdp_org_id varchar, update_control_id varchar);
CREATE TABLE t_ve_bu_coupon_use (isenable varchar, sale_order_id varchar, dlr_id varchar, coupon_amount numeric, gathering_order_code varchar,
  coupon_code varchar, coupon_use_id varchar, sale_order_d_id varchar, contract_no varchar, send_flag varchar, creator varchar, modifier varchar);
CREATE TABLE t_ve_bu_deliver_feat_report (feat_id varchar, dlr_id varchar, delivery_date timestamp, feat_type varchar, order_code varchar,
  del_type varchar, ca_emp_id varchar, car_brand_code varchar, car_config_id varchar, car_color_id varchar, car_incolor_id varchar, vin varchar,
  delivery_qty numeric, creator varchar, created_date timestamp);
CREATE TABLE t_ve_bu_delivery_order_d (delivery_order_d_id varchar, delivery_order_id varchar, delivery_item_code varchar, is_choose varchar,
  dlr_id varchar, car_brand_code varchar, is_enable varchar, update_control_id varchar, creator varchar, created_date timestamp, modifier varchar,
  last_updated_date timestamp);
CREATE TABLE t_ve_bu_delivery_time (delivery_time_id varchar, link_order_id varchar, relate_type varchar, link_order_code varchar,
  answer_node_time timestamp, answer_node varchar, is_last_back varchar);
CREATE TABLE t_ve_bu_delivery_time_d (feedback_date timestamp, back_time_type varchar, delivery_time_id varchar, is_last_back varchar);
CREATE TABLE t_ve_bu_delivery_time_node (pre_node varchar, cur_node varchar, cur_intent_date timestamp, delivery_time_id varchar, is_last_back varchar);
CREATE TABLE t_ve_bu_dlr_usable_amount_snap (repayment_amt varchar, pur_order_d_id varchar, pre_deduct_cash_type varchar, deduct_date timestamp,
  dfdlc_date timestamp);
CREATE TABLE t_ve_bu_import_out_log (total_id varchar, order_month varchar, out_log_id varchar, ccc varchar, pur_order_code varchar, dlr_id varchar,
  buyer varchar, base_series_code varchar, model_name varchar, pack_code varchar, product_buyer varchar, car_color_code varchar,
  car_incolor_code varchar, qty numeric, remark varchar, creator varchar, modifier varchar, created_date timestamp, last_updated_date timestamp,
  is_enable varchar, sdp_user_id varchar, sdp_org_id varchar, update_control_id varchar);
CREATE TABLE t_ve_bu_import_total_in (buyer varchar, order_month varchar, base_series_code varchar, model_name varchar, pack_code varchar,
  product_buyer varchar, car_color_code varchar, car_incolor_code varchar, is_enable varchar, total_in_id varchar, in_type varchar, region varchar,
  receiver varchar, order_period_type varchar, product_month varchar, product_period_type varchar, spec_code varchar, region_code varchar,
  order_type varchar, qty numeric, update_control_id varchar, created_date timestamp, creator varchar, modifier varchar, last_updated_date timestamp);
CREATE TABLE t_ve_bu_import_total_out (total_out_id varchar, total_id varchar, ccc varchar, region varchar, receiver varchar, buyer varchar,
  order_month varchar, order_period_type varchar, product_month varchar, product_period_type varchar, base_series_code varchar, model_name varchar,
  pack_code varchar, spec_code varchar, region_code varchar, product_buyer varchar, car_color_code varchar, car_incolor_code varchar,
  order_type varchar, qty numeric, remark varchar, creator varchar, modifier varchar, is_enable varchar, created_date timestamp,
  last_updated_date timestamp, sdp_user_id varchar, sdp_org_id varchar, update_control_id varchar);
CREATE TABLE t_ve_bu_in_store_cast (in_store_cast_id varchar, in_store_d_id varchar, vin varchar, in_case_type varchar, in_cast_code varchar,
  in_case_desc varchar, is_enable varchar, creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp,
  update_control_id varchar);
CREATE TABLE t_ve_bu_insure_sale_order (insure_due_amount numeric, insure_received_amount numeric, sale_order_d_id varchar, is_enable varchar,
  insure_sale_order_id varchar, insure_sale_order_code varchar, vin varchar, insure_comp_id varchar, insure_total_amount numeric,
  insure_present_amount numeric, dlr_id varchar, car_brand_code varchar, creator varchar, created_date timestamp, modifier varchar,
  last_updated_date timestamp, update_control_id varchar);
CREATE TABLE t_ve_bu_order_nomismatching (order_nomismatching_id varchar, dlr_id varchar, pur_order_code varchar, sumb_date timestamp,
  old_sale_order_code varchar, old_cust_cert_no varchar, creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp,
  is_enable varchar, update_control_id varchar, sale_order_code varchar, cust_cert_no varchar, delivery_date timestamp);
CREATE TABLE t_ve_bu_out_store_order_d (out_store_d_id varchar, out_store_id varchar, vin varchar, car_stock_place_id varchar,
  car_stock_area_id varchar, car_stock_house_id varchar, out_store_oil varchar, out_stock_price numeric, out_sale_price numeric,
  invoice_instead varchar, invoice_no varchar, dlr_id varchar, car_brand_code varchar, out_store_type varchar, relate_order_code varchar,
  out_store_status varchar, creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp, is_enable varchar,
  update_control_id varchar, remark varchar, add_oil_qty numeric, delivery_addr varchar, is_have_part varchar, out_cast_code varchar,
  out_case_desc varchar, dlr_cust_no varchar);
CREATE TABLE t_ve_bu_pur_feat_report (pur_qty numeric, car_config_id varchar, car_color_id varchar, car_incolor_id varchar, pur_type varchar,
  pur_date timestamp, dlr_id varchar, vin varchar, car_brand_code varchar, cash_type_id varchar, pur_order_code varchar,
  purchase_order_type_id varchar);
CREATE TABLE t_ve_bu_sale_acce_return (return_amount numeric, sale_order_d_id varchar, retrun_sale_state varchar, is_enable varchar);
CREATE TABLE t_ve_bu_sale_feat_report (sale_feat_id varchar, car_brand_code varchar, car_color_id varchar, car_config_id varchar,
  car_incolor_id varchar, creator varchar, dlr_id varchar, order_type varchar, pur_qty numeric, sale_order_code varchar, sale_order_date timestamp,
  sale_type_id varchar, vin varchar, cust_type varchar, ca_emp_id varchar);
CREATE TABLE t_ve_bu_sale_order_acce_wi (sale_wi_qty numeric, modifier varchar, last_updated_date timestamp, is_enable varchar,
  update_control_id varchar, sale_order_acce_wi_id varchar, sale_order_acce_id varchar, wi_code varchar, wi_name varchar,
  adapt_car_type_code varchar, creator varchar, created_date timestamp, sdp_user_id varchar, sdp_org_id varchar, dlr_id varchar,
  car_brand_code varchar);
CREATE TABLE t_ve_bu_unctm_order (unctm_order_id varchar, ctmorderid varchar, ordsn varchar, orgid varchar, s_orgid varchar, cuserid varchar,
  muserid varchar, cdate timestamp, mdate timestamp, status varchar, old_id varchar, car_brand_code varchar, area_name varchar,
  big_area_name varchar, small_area_name varchar, province_name varchar, city_name varchar, dlr_short_name varchar);
CREATE TABLE t_ve_bu_vip_order (order_emp_id varchar, feat_emp_id varchar, cbank_id varchar, price numeric, vip_order_id varchar,
  update_control_id varchar, expect_delivery_date timestamp, delivery_division varchar, mortgage_fee numeric, mortgage_times numeric,
  pay_type varchar, buy_type varchar, buy_for varchar, total_amount numeric, tax_rate numeric, traval_fee numeric, other_item_1 varchar,
  other_sum_1 numeric, other_item_2 varchar, other_sum_2 numeric, vip_order_status varchar, modifier varchar, last_updated_date timestamp,
  creator varchar, created_date timestamp, is_enable varchar);
CREATE TABLE t_ve_bu_vip_order_d (vip_order_status varchar, delivery_qty numeric, vip_order_d_id varchar, update_control_id varchar,
  reject_reason_code varchar, vip_order_d_code varchar, sale_order_d_id varchar, vip_order_id varchar, car_brand_code varchar,
  last_updated_date timestamp, modifier varchar, pur_order_d_id varchar, assign_no varchar, creator varchar, created_date timestamp, is_enable varchar);
CREATE TABLE t_ve_db_basement_set (is_enable varchar, unstore_code varchar, chouse_code varchar, start_store varchar);
CREATE TABLE t_ve_db_carwings_syn (syn_id varchar, update_control_id varchar, created_date timestamp, sysnc_statue varchar,
  last_updated_date timestamp, vin varchar, dlr_id varchar, creator varchar, modifier varchar, is_enable varchar);
CREATE TABLE t_ve_db_dlr_relation (dlr_id varchar, relate_code varchar, is_enable varchar);
CREATE TABLE t_ve_db_dlr_saleinfo_assi (freeze_date timestamp, dlr_id varchar);
CREATE TABLE t_ve_db_free_break_order_d (free_break_order_id varchar, break_begin_date timestamp, break_end_date timestamp, break_cfstatus varchar,
  pur_order_d_id varchar, money numeric, break_cfid varchar, free_break_order_d_id varchar);
CREATE TABLE t_ve_db_greencar_register (register_id varchar, update_control_id varchar, audit_name varchar, auditor_date timestamp, remark varchar,
  tflag varchar, vin varchar, dlr_id varchar, status varchar, dlr_cust_no varchar, register_status varchar, creator varchar, modifier varchar,
  last_updated_date timestamp, is_enable varchar);
CREATE TABLE t_ve_db_logistics_company (logistics_name varchar, threepl_code varchar);
CREATE TABLE t_ve_db_month_plan (is_enable varchar, dlr_id varchar, org_car_config_id varchar, plan_month varchar, car_config_id varchar,
  car_color_id varchar, car_incolor_id varchar, car_brand_code varchar, month_plan_id varchar, begin_date timestamp, end_date timestamp,
  creator varchar, modifier varchar);
CREATE TABLE t_ve_db_no2_plan_produce_date (no2_plan_produce_id varchar, plan_year varchar, plan_month varchar, plan_begin_date timestamp,
  plan_end_date timestamp, update_control_id varchar, car_brand_code varchar, modifier varchar, last_updated_date timestamp, creator varchar,
  created_date timestamp, is_enable varchar);
CREATE TABLE t_ve_db_ocf_order_m (assign_date timestamp, pur_order_d_id varchar, ocf_order_id varchar, car_brand_code varchar,
  base_series_code varchar, car_type_1 varchar, car_type_2 varchar, car_type_3 varchar, car_type_4 varchar, car_type_5 varchar, car_type_6 varchar,
  car_type_7 varchar, car_type_8 varchar, car_type_9 varchar, car_type_10 varchar, car_type_11 varchar, car_type_12 varchar, car_type_13 varchar,
  car_type_14 varchar, car_type_15 varchar, car_type_16 varchar, car_type_17 varchar, car_type_18 varchar, color_1 varchar, color_2 varchar,
  color_3 varchar, in_color varchar, send_sh_id varchar, dis_status varchar, order_no varchar, pur_cash_type_id varchar, creator varchar,
  modifier varchar, factory_code varchar, is_enable varchar);
CREATE TABLE v_ve_dlr_car_store (car_store_id varchar, update_control_id varchar, car_stock_house_id varchar, car_stock_area_id varchar,
  car_stock_place_id varchar, car_id varchar, vin varchar, dlr_id varchar, move_state varchar, last_in_dlrstock_date timestamp, house_dlr_id varchar,
  no_tax_cost numeric, is_enable varchar, assign_state varchar, last_in_hoststock_date timestamp, specital_price numeric, with_tax_cost numeric,
  tax_rate numeric, out_comfirm_date timestamp, dlr_quality_state varchar, dlr_limit_state varchar, dlr_limit_desc varchar, remark varchar,
  ve_dlr_id varchar, mdm_dlr_id varchar);
CREATE TABLE v_ve_oem_product (car_config_id varchar, small_car_type_code varchar, car_color_name varchar, car_incolor_code varchar,
  car_incolor_name varchar, car_brand_cn varchar, car_color_id varchar, car_incolor_id varchar, car_series_code varchar, car_series_name varchar,
  small_car_type_cn varchar, car_brand_code varchar, car_config_code varchar, is_enable varchar, car_series_cncode varchar,
  base_series_cncode varchar, car_color_namecode varchar, car_incolor_namecode varchar, car_sale_price numeric, supply_status varchar,
  car_series_id varchar, base_series_id varchar, base_series_code varchar);
CREATE TABLE v_ve_pur_order (pur_order_code varchar, pur_order_d_code varchar, dlr_short_name varchar, purcash_type_name varchar,
  send_sh_name varchar, receive_sh_name varchar, car_price numeric, confir_date timestamp, vin varchar, pur_date timestamp, order_type_name varchar,
  pur_status_detail varchar, pur_order_d_id varchar, car_config_id varchar, car_color_id varchar, car_incolor_id varchar, dlr_id varchar,
  check_instock_date timestamp, car_color_price numeric, car_incolor_price numeric, car_product_price numeric, car_config_price numeric,
  pur_date_str timestamp, purchase_order_type_id varchar, pur_status_dname varchar);
-- 006 CapRule
CREATE TABLE t_mdm_large_car_type (large_car_type_id varchar, base_series_id varchar, large_car_type_code varchar, large_car_type_cn varchar,
  large_car_type_en varchar, car_series_code varchar, creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp,
  is_enable varchar, update_control_id varchar, car_brand_code varchar);
CREATE TABLE t_mdm_middle_car_type (std_car_id varchar, large_car_type_id varchar, car_brand_code varchar, std_car_code varchar, std_car_cn varchar,
  std_car_en varchar, std_car_type_desc varchar, special_flag varchar, creator varchar, created_date timestamp, modifier varchar,
  last_updated_date timestamp, is_enable varchar, update_control_id varchar);
CREATE TABLE t_ve_cap_base_big_reference (big_reference_id varchar, big_reference_name varchar, order_no varchar, update_control_id varchar DEFAULT sys_guid(),
  is_enable varchar, creator varchar, modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0));
CREATE TABLE t_ve_cap_base_kpis_scan (scan_id varchar, kpi_rule_code varchar, kpi_rule_name varchar, min_value numeric, max_value numeric,
  remark varchar, is_enable varchar, update_control_id varchar DEFAULT sys_guid(), creator varchar, modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0));
CREATE TABLE t_ve_cap_base_kpiscore (base_kpiscore_id varchar, base_value numeric, program_score varchar, remark1 varchar, remark2 varchar,
  remark3 varchar, is_enable varchar, update_control_id varchar DEFAULT sys_guid(), trans_status varchar, kpis_code varchar, kpis_name varchar, creator varchar,
  modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0));
CREATE TABLE t_ve_cap_base_referdlr_info (reference_dlr_id varchar, reference_id varchar, dlr_id varchar, is_enable varchar,
  update_control_id varchar, creator varchar, modifier varchar);
CREATE TABLE t_ve_cap_base_reference_sys (reference_id varchar, reference_name varchar, order_no varchar, big_area_id varchar, is_enable varchar,
  reference_area_id varchar, update_control_id varchar DEFAULT sys_guid(), creator varchar, modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0));
CREATE TABLE t_ve_cap_cartype_plan (thirteen_pname varchar, description varchar, is_plan_sale varchar, isuse varchar, plan_sale_begin_date timestamp,
  plan_sale_end_date timestamp, remark1 varchar, remark2 varchar, remark3 varchar, remark4 varchar, remark5 varchar, car_brand_code varchar,
  cartype_plan_id varchar, eigteen_code varchar, is_enable varchar, update_control_id varchar, last_updated_date timestamp, creator varchar,
  modifier varchar);
CREATE TABLE t_ve_cap_kpis (kpis_code varchar, kpis_name varchar, kpis_id varchar, is_enable varchar);
CREATE TABLE t_ve_cap_sarea_referkpi_info (referencekpi_id varchar, reference_id varchar, kpis_id varchar, history_criterion varchar,
  kpi_criterion varchar, is_enable varchar, update_control_id varchar DEFAULT sys_guid(), creator varchar, modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0));
CREATE TABLE t_ve_cap_supervisor_for_dlr (sfd_id varchar, emp_id varchar, dlr_id varchar, remark varchar, is_enable varchar,
  update_control_id varchar DEFAULT sys_guid(), creator varchar, modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0));
CREATE TABLE t_ve_db_credit_bank (cbank_id varchar, cbank_full_name varchar, cbank_short_name varchar, cbank_phone varchar, dlr_id varchar,
  modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0), is_enable varchar, update_control_id varchar DEFAULT sys_guid(), creator varchar);
CREATE TABLE t_ve_db_credit_para (credit_para_id varchar, credit_type varchar, age_limit numeric, interest_rate numeric, bank_id varchar,
  order_no varchar, remark varchar, is_enable varchar, update_control_id varchar DEFAULT sys_guid(), modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0),
  car_brand_code varchar, creator varchar);
-- 006 Car
CREATE TABLE t_base_bigarea (bigarea varchar, name varchar, orderno varchar);
CREATE TABLE t_base_province (province varchar, name varchar, orderno varchar);
CREATE TABLE t_mdm_car_config_para (last_updated_date timestamp, update_control_id varchar, car_config_para_id varchar, car_config_id varchar,
  car_config_para_code varchar, car_config_para_type varchar, car_config_para_cn varchar, car_config_para_en varchar, car_config_para_value numeric,
  creator varchar, created_date timestamp, modifier varchar, is_enable varchar);
CREATE TABLE t_mdm_cust_info (cust_name varchar, cust_no varchar);
CREATE TABLE t_ve_bu_car_area_import (vin varchar, created_date timestamp, creator varchar, import_fail_reason varchar, update_control_id varchar,
  car_area_import_id varchar, import_status varchar, last_updated_date timestamp, area_id varchar, modifier varchar);
CREATE TABLE t_ve_bu_car_area_log (vin varchar, created_date timestamp, creator varchar, before_area_name varchar, after_area_name varchar,
  car_area_log_id varchar, before_area_id varchar, after_area_id varchar, modifier varchar);
CREATE TABLE t_ve_bu_car_rfid_d (car_rfid_d_id varchar, car_rfid_id varchar, rfid_switch varchar, reason_code varchar, car_brand_code varchar,
  creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp, is_enable varchar, update_control_id varchar);
CREATE TABLE t_ve_bu_dlr_subsidy (is_enable varchar, car_config_id varchar, dlr_id varchar, dlr_subsidy_id varchar, car_brand_code varchar,
  country_subsidy numeric, area_subsidy numeric, other_subsidy numeric, car_config_amount numeric, creator varchar, created_date timestamp,
  modifier varchar, last_updated_date timestamp, update_control_id varchar);
CREATE TABLE t_ve_bu_dlr_subsidy_history (dlr_subsidy_history_id varchar, car_config_id varchar, dlr_id varchar, car_brand_code varchar,
  country_subsidy numeric, area_subsidy numeric, other_subsidy numeric, car_config_amount numeric, creator varchar, created_date timestamp,
  modifier varchar, last_updated_date timestamp, is_enable varchar, update_control_id varchar, sdp_user_id varchar, sdp_org_id varchar,
  car_config_code varchar);
CREATE TABLE t_ve_bu_movestock_order (movestock_order_id varchar, movestock_order_code varchar, car_id varchar, vin varchar, old_place_id varchar,
  old_area_id varchar, old_house_id varchar, new_place_id varchar, new_area_id varchar, new_house_id varchar, new_date timestamp,
  warehouse_emp_name varchar, dute_emp_id varchar, audit_emp_id varchar, remark varchar, move_type varchar, dlr_id varchar, car_brand_code varchar,
  creator varchar, modifier varchar, is_enable varchar, created_date timestamp, last_updated_date timestamp, sdp_user_id varchar, sdp_org_id varchar,
  update_control_id varchar);
CREATE TABLE t_ve_bu_out_store_cast (is_enable varchar, out_store_d_id varchar, out_store_cast_id varchar, vin varchar, out_case_type varchar,
  out_cast_code varchar, out_case_desc varchar, creator varchar, modifier varchar, update_control_id varchar);
CREATE TABLE t_ve_bu_out_store_order (out_store_id varchar, out_store_date timestamp, dlr_out_stock_code varchar, car_brand_code varchar,
  dlr_id varchar, creator varchar, modifier varchar, handover_emp_no varchar, warehouse_emp_name varchar, link_order_id varchar, is_enable varchar,
  update_control_id varchar, cust_id varchar, created_date timestamp, last_updated_date timestamp);
CREATE TABLE t_ve_db_acce_persenet (acce_personet_id varchar, car_sale_price_id varchar, car_config_id varchar, car_incolor_id varchar,
  car_color_id varchar, acce_no varchar, acce_name varchar, acce_price numeric, dlr_id varchar, car_brand_code varchar, is_enable varchar,
  update_control_id varchar, last_updated_date timestamp, modifier varchar, creator varchar, created_date timestamp);
CREATE TABLE t_ve_db_car_r (car_change_id varchar, dlr_id varchar, car_id varchar, change_type_id varchar, change_bill_id varchar,
  change_date timestamp, change_emp_id varchar, taget_place_id varchar, taget_place_type varchar, source_place_id varchar, car_brand_code varchar,
  creator varchar, modifier varchar, change_bill_code varchar, change_bill_type varchar, target_place varchar, source_place varchar,
  source_place_type varchar, is_enable varchar, update_control_id varchar);
CREATE TABLE t_ve_db_lclimittime (logistics_cyc varchar, start_loc_code varchar, move_area_code varchar);
CREATE TABLE t_ve_db_sale_cartype (sale_year varchar, sale_month varchar, sale_cartype_class varchar, car_brand_code varchar,
  sale_cartype_id varchar, car_config_id varchar, car_incolor_id varchar, car_color_id varchar, update_control_id varchar, creator varchar,
  created_date timestamp, modifier varchar, last_updated_date timestamp, is_enable varchar);
CREATE TABLE t_ve_db_ve_cartype_name (car_type_name varchar, cartype_name_id varchar, update_control_id varchar, is_enable varchar,
  base_series_id varchar, creator varchar, modifier varchar, last_updated_date timestamp);
CREATE TABLE t_ve_db_ve_org_car_config_log (org_car_config_id varchar, car_config_id varchar, dlr_id varchar, car_brand_code varchar,
  creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp, is_enable varchar, update_control_id varchar,
  is_can_sale varchar);
CREATE TABLE v_ve_base_largecartype (large_car_type_id varchar, large_car_type_code varchar, large_car_type_cn varchar, large_car_type_en varchar,
  is_enable varchar, update_control_id varchar, car_brand_code varchar, car_brand_cn varchar, car_series_id varchar, car_series_code varchar,
  car_series_cn varchar, car_series_en varchar, base_series_id varchar, base_series_code varchar, base_car_series_cn varchar,
  base_car_series_en varchar);
CREATE TABLE v_ve_base_middlecartype (std_car_id varchar, std_car_code varchar, std_car_cn varchar, std_car_en varchar, std_car_type_desc varchar,
  special_flag varchar, is_enable varchar, update_control_id varchar, car_brand_code varchar, car_brand_cn varchar, car_series_id varchar,
  car_series_code varchar, car_series_cn varchar, car_series_en varchar, base_series_id varchar, base_series_code varchar,
  base_car_series_cn varchar, base_car_series_en varchar, large_car_type_id varchar, large_car_type_code varchar, large_car_type_cn varchar,
  large_car_type_en varchar);
CREATE TABLE v_ve_base_smallcartype (small_car_type_id varchar, std_car_id varchar, car_brand_code varchar, car_brand_cn varchar,
  car_series_id varchar, car_series_code varchar, car_series_cn varchar, car_series_en varchar, base_series_id varchar, base_series_code varchar,
  base_car_series_cn varchar, base_car_series_en varchar, large_car_type_id varchar, large_car_type_code varchar, large_car_type_cn varchar,
  large_car_type_en varchar, std_car_code varchar, std_car_cn varchar, std_car_en varchar, std_car_type_desc varchar, special_flag varchar,
  small_car_type_code varchar, small_car_type_cn varchar, small_car_type_en varchar, is_enable varchar, update_control_id varchar);
-- 006 Customer
CREATE TABLE t_pa_db_dlr_cust (pa_cust_id varchar, cust_short_name varchar, cust_full_name varchar, guno varchar, cust_tel varchar,
  cust_class_code varchar, dlr_id varchar, is_enable varchar);
-- 006 Finance
CREATE TABLE t_ai_bu_instead_type_collect (collect_code varchar, is_enable varchar);
CREATE TABLE t_cyvatra_db_discount_project (discount_project_id varchar, discount_type_id varchar, is_enable varchar, discount_project_code varchar,
  discount_project_name varchar);
CREATE TABLE t_cyvatra_db_discount_type (discount_type_id varchar, is_enable varchar, discount_type_code varchar, discount_type_name varchar);
CREATE TABLE t_fi_accural (bill_info_id varchar, is_enable varchar, exempt_days numeric, accrual_days numeric, preference_rate numeric,
  accrual_amount numeric, modifier varchar, last_updated_date timestamp, update_control_id varchar, total_no varchar, dlr_accrual_id varchar,
  accrual_rate numeric, car_series_id varchar, send_flag varchar, creator varchar, created_date timestamp, sdp_user_id varchar, sdp_org_id varchar,
  total_date timestamp, qtzk varchar, bill_hold_bank varchar, bill_hold_account varchar, discount_order_id varchar);
CREATE TABLE t_fi_bill_detail_rd (next_bill_open_name varchar, bill_open_name varchar, bill_no varchar, sign_date timestamp,
  bill_open_account varchar, next_bill_open_account varchar);
CREATE TABLE t_fi_bill_info_log (bill_log_id varchar, bill_info_id varchar, business_date timestamp, bill_state varchar, remark varchar,
  creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp, is_enable varchar, sdp_user_id varchar, sdp_org_id varchar,
  update_control_id varchar);
CREATE TABLE t_fi_bu_car_in_check (car_in_check_id varchar, update_control_id varchar, fi_audit_statue varchar, fi_auditor varchar,
  supplier_code varchar, vin varchar, fi_audit_time timestamp, invoice_auditor varchar, invoice_audit_time timestamp, invoice_audit_statue varchar,
  invoice_code varchar, invoice_amount numeric, dlr_id varchar, instock_order_d_id varchar, is_enable varchar, last_updated_date timestamp,
  modifier varchar, car_id varchar, creator varchar);
CREATE TABLE t_fi_bu_collect_detial (collect_detial_id varchar, balance_id varchar, account_id varchar, business_type varchar, change_amount numeric,
  balnace_amount numeric, bill_code varchar, collect_type varchar, collect_use varchar, is_enable varchar, created_date timestamp, creator varchar,
  last_updated_date timestamp, modifier varchar, sdp_user_id varchar, sdp_org_id varchar, update_control_id varchar, summary varchar,
  change_date timestamp);
CREATE TABLE t_fi_bu_invoice (invoice_id varchar, batch_no varchar, register_date timestamp, invoice_type varchar, begin_no varchar, end_no varchar,
  batch_state varchar, is_enable varchar, created_date timestamp, creator varchar, last_updated_date timestamp, modifier varchar,
  sdp_user_id varchar, sdp_org_id varchar, update_control_id varchar, dlr_id varchar, next_invoice_no varchar);
CREATE TABLE t_fi_bu_invoice_d (invoice_id varchar, invoice_d_id varchar, batch_no varchar, invoice_no varchar, invoice_state varchar,
  creator varchar, modifier varchar, dlr_id varchar, vin varchar, is_enable varchar, created_date timestamp, last_updated_date timestamp,
  sdp_user_id varchar, sdp_org_id varchar, update_control_id varchar);
CREATE TABLE t_fi_discount (bill_info_id varchar, is_enable varchar, bill_discount_id varchar, update_control_id varchar, total_no varchar,
  accrual_date timestamp, deal_date timestamp, accrual_bank varchar, accrual_rate numeric, accrual_amount numeric, discount_days numeric,
  receipt_date timestamp, bank_serial_no varchar, send_flag varchar, certificate_no varchar, certificate_year varchar, modifier varchar,
  last_updated_date timestamp, creator varchar, total_date timestamp);
CREATE TABLE t_fi_discount_rate (preference_code varchar, begin_date timestamp, preference_rate numeric, accrual_rate numeric, end_date timestamp,
  creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp, is_enable varchar, sdp_user_id varchar, sdp_org_id varchar,
  update_control_id varchar, dlr_id varchar, is_electro varchar);
CREATE TABLE t_fi_endorsement (bill_endorsement_id varchar, update_control_id varchar, endorsement_reason varchar, send_flag varchar,
  total_no varchar, endorser varchar, endorsement_date timestamp, certificate_no varchar, certificate_year varchar, dlr_id varchar,
  bill_info_id varchar, is_enable varchar, archive_flag varchar, creator varchar, modifier varchar, total_date timestamp, last_updated_date timestamp);
CREATE TABLE t_fi_receipt (bill_info_id varchar, is_enable varchar, send_flag varchar, update_control_id varchar, bill_receipt_id varchar,
  total_no varchar, bank_serial_no varchar, gathering_date timestamp, modifier varchar, last_updated_date timestamp, creator varchar,
  total_date timestamp, certificate_no varchar, certificate_year varchar);
CREATE TABLE t_fi_trusteeship (trusteeship_date timestamp, commission_date timestamp, bill_id varchar, is_enable varchar, trusteeship_id varchar,
  update_control_id varchar, modifier varchar, last_updated_date timestamp, creator varchar);
CREATE TABLE t_ve_bu_credit_contract (contract_code varchar, credit_contract_id varchar, is_enable varchar);
CREATE TABLE t_ve_bu_discount_order_tmp (discount_amount numeric, is_enable varchar, update_control_id varchar, discount_order_id varchar,
  car_brand_code varchar, dlr_id varchar, discount_order_code varchar, sdp_org_id varchar, creator varchar, created_date timestamp,
  model_name varchar, car_series_id varchar, modifier varchar);
CREATE TABLE t_ve_bu_inv_apply_d_tmp (created_date timestamp, inv_apply_d_id varchar, inv_apply_m_id varchar, dlr_id varchar, car_config_id varchar,
  invoice_amount numeric, creator varchar, modifier varchar, update_control_id varchar);
CREATE TABLE t_ve_bu_inv_apply_m_tmp (cust_id varchar, cust_type varchar, creator varchar, modifier varchar, car_brand_code varchar,
  update_control_id varchar, inv_apply_m_id varchar, etpt_car varchar, prdduce_addr varchar, red_inv_apply_type varchar, transport_cost numeric,
  inv_apply_amount numeric, created_date timestamp, invoice_apply_no varchar, invoice_apply_type varchar, dlr_id varchar,
  invoice_apply_status varchar, ret_amount numeric, model_name varchar, is_enable varchar);
CREATE TABLE t_ve_bu_invo_express (invoice_no varchar, express_no varchar, express_date timestamp, collect_bill_no varchar, is_enable varchar,
  invo_express_id varchar, dlr_id varchar, car_brand_code varchar, model_name varchar, creator varchar, created_date timestamp, modifier varchar,
  last_updated_date timestamp, sdp_user_id varchar, sdp_org_id varchar, update_control_id varchar);
CREATE TABLE t_ve_bu_oth_inv_tmp (dlr_id varchar, inv_oth_type_id varchar, car_brand_code varchar, update_control_id varchar, inv_oth_id varchar,
  inv_oth_item_id varchar, inv_oth_sum numeric, creator varchar, created_date timestamp, inv_oth_num numeric, price numeric, model_name varchar,
  modifier varchar, inv_oth_no varchar);
CREATE TABLE t_ve_bu_special_adjust (special_adjust_id varchar, dlr_id varchar, car_brand_code varchar, car_series_id varchar,
  small_car_type_id varchar, adjust_type varchar, adjust_item varchar, adjust_num numeric, verify_status varchar, update_control_id varchar,
  adjust_month timestamp, is_enable varchar, created_date timestamp, creator varchar, modifier varchar, last_updated_date timestamp,
  verifier varchar, verfy_date timestamp);
CREATE TABLE t_ve_db_invoice_import_bak (bid varchar, invoice_no varchar, collect_bill_no varchar, invoice_date timestamp, grou_money numeric,
  group_notax_money numeric, group_tax numeric, collect_num numeric, creator varchar, created_date timestamp, modifier varchar,
  last_updated_date timestamp, ret_amount numeric, ret_amount_tax numeric, pname varchar, car_type_price numeric, car_type_tax varchar,
  status varchar, remark varchar);
CREATE TABLE v_vorg_organization_all (dlr_short_name varchar, sap_dlr_id varchar, dlr_id varchar);
-- 006 Interface
CREATE TABLE t_ve_bu_dnaf_allot (dnaf_allot_id varchar, car_brand_code varchar, dlr_id varchar, vin varchar, car_price numeric, ass_date timestamp,
  assign_type varchar, pay_status varchar, car_sort numeric, creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp,
  is_enable varchar, sdp_user_id varchar, sdp_org_id varchar, update_control_id varchar, batch_code varchar, create_date timestamp);
-- 006 Produce
CREATE TABLE t_ve_bu_car_master_d (car_color varchar, incolor varchar, is_enable varchar, car_master_m_id varchar, car_master_d_id varchar,
  creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp, sdp_user_id varchar, sdp_org_id varchar,
  update_control_id varchar);
CREATE TABLE t_ve_bu_car_master_dd (car_master_mm_id varchar, is_enable varchar);
CREATE TABLE t_ve_bu_car_master_m (choice_code varchar, eigteen_code varchar, is_enable varchar, base_series_code varchar, car_master_m_id varchar,
  car_brand varchar, eigteen_code_prefix varchar, eigteen_code_base varchar, eigteen_code_suffix varchar, creator varchar, created_date timestamp,
  modifier varchar, last_updated_date timestamp, sdp_user_id varchar, sdp_org_id varchar, update_control_id varchar);
CREATE TABLE t_ve_bu_car_master_mm (base_series_code varchar, produce_config_code varchar, car_master_mm_id varchar, is_enable varchar,
  factory_code varchar);
CREATE TABLE t_ve_bu_car_weekno_d (car_weekno_m_id varchar, plan_year varchar, plan_month varchar, car_weekno_d_id varchar, week_no varchar,
  plany_qty numeric, creator varchar, modifier varchar, is_enable varchar, created_date timestamp, last_updated_date timestamp,
  update_control_id varchar);
CREATE TABLE t_ve_bu_car_weekno_m (car_weekno_m_id varchar, base_series_code varchar, factory_code varchar, car_brand varchar, eigteen_code varchar,
  car_color varchar, incolor varchar, produce_config_code varchar, creator varchar, modifier varchar, is_enable varchar, produce_type varchar);
CREATE TABLE t_ve_bu_date_hos_d (plan_days timestamp, plany_qty numeric, date_hos_m_id varchar, job_week varchar, is_enable varchar,
  date_hos_d_id varchar, creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp, update_control_id varchar);
CREATE TABLE t_ve_bu_date_hos_dd (plany_qty numeric, plan_days timestamp, job_week varchar, date_hos_mm_id varchar, is_enable varchar);
CREATE TABLE t_ve_bu_date_hos_m (car_brand varchar, factory_code varchar, base_series_code varchar, produce_config_code varchar,
  produce_type varchar, eigteen_code varchar, car_color varchar, incolor varchar, product_line_diff varchar, date_hos_m_id varchar,
  is_enable varchar, plan_year varchar, plan_month varchar, creator varchar, created_date timestamp, modifier varchar, last_updated_date timestamp,
  update_control_id varchar);
CREATE TABLE t_ve_bu_date_hos_mm (factory_code varchar, base_series_code varchar, produce_config_code varchar, produce_type varchar,
  eigteen_code varchar, car_color varchar, incolor varchar, product_line_diff varchar, plan_year varchar, plan_month varchar, date_hos_mm_id varchar,
  is_enable varchar, car_brand varchar);
CREATE TABLE t_ve_bu_emp_r (emp_d_id varchar, job_type varchar, is_enable varchar, emp_r_id varchar, creator varchar, modifier varchar,
  last_updated_date timestamp, update_control_id varchar);
CREATE TABLE t_ve_bu_ocf_tbl_d (ocf_tbl_m_id varchar, is_enable varchar, eigteen_code_1 varchar, eigteen_code_2 varchar, eigteen_code_3 varchar,
  eigteen_code_4 varchar, eigteen_code_5 varchar, eigteen_code_6 varchar, eigteen_code_7 varchar, eigteen_code_11 varchar, eigteen_code_12 varchar,
  eigteen_code_13 varchar, eigteen_code_14 varchar, eigteen_code_15 varchar, eigteen_code_16 varchar, eigteen_code_17 varchar,
  eigteen_code_18 varchar, eigteen_code_n_1 varchar, eigteen_code_n_2 varchar, eigteen_code_n_3 varchar, eigteen_code_n_4 varchar,
  eigteen_code_n_5 varchar, eigteen_code_n_6 varchar, eigteen_code_n_7 varchar, eigteen_code_n_11 varchar, eigteen_code_n_12 varchar,
  eigteen_code_n_13 varchar, eigteen_code_n_14 varchar, eigteen_code_n_15 varchar, eigteen_code_n_16 varchar, eigteen_code_n_17 varchar,
  eigteen_code_n_18 varchar, car_color_index_1 varchar, car_color_index_2 varchar, car_color_index_3 varchar, incolor varchar);
CREATE TABLE t_ve_bu_ocf_tbl_m (box_code varchar, ocf_tbl_m_id varchar, is_enable varchar, car_brand varchar, car_series_group varchar,
  base_series_code varchar, recognition_code varchar, priority_rank varchar);
CREATE TABLE t_ve_bu_over_housein_d (box_code varchar, recognition_code varchar, over_housein_d_id varchar, is_enable varchar);
CREATE TABLE t_ve_bu_over_housein_m (factory_code varchar, base_series_code varchar, eigteen_code_1 varchar, eigteen_code_2 varchar,
  eigteen_code_3 varchar, eigteen_code_4 varchar, eigteen_code_5 varchar, eigteen_code_6 varchar, eigteen_code_7 varchar, eigteen_code_8 varchar,
  eigteen_code_9 varchar, eigteen_code_10 varchar, eigteen_code_11 varchar, eigteen_code_12 varchar, eigteen_code_13 varchar,
  eigteen_code_14 varchar, eigteen_code_15 varchar, eigteen_code_16 varchar, eigteen_code_17 varchar, eigteen_code_18 varchar, car_color_1 varchar,
  car_color_2 varchar, car_color_3 varchar, incolor varchar, new_plan_num numeric, old_plan_num numeric, over_housein_num numeric,
  wait_distribute_num numeric, distribute_order_num numeric, over_order_num numeric, over_order_l_num numeric, pv_stock_num numeric,
  pv_day_num numeric, over_house_nolimit_num numeric, online_num numeric, dlr_stock_num numeric, pur_day_num numeric, delivery_day_num numeric,
  pur_num_n varchar, pur_num_n_1 varchar, pur_num_n_2 varchar, pur_num_n_3 varchar, delivery_num_n varchar, delivery_num_n_1 varchar,
  delivery_num_n_2 varchar, delivery_num_n_3 varchar, over_housein_m_id varchar, car_brand_code varchar, is_enable varchar);
CREATE TABLE t_ve_bu_over_housein_w (over_housein_m_id varchar, over_housein_d_id varchar, is_enable varchar);
CREATE TABLE t_ve_bu_scweekhos_d (plany_qty numeric, plan_days timestamp, job_week varchar, scweekhos_m_id varchar, is_enable varchar,
  scweekhos_d_id varchar, creator varchar, modifier varchar);
CREATE TABLE t_ve_bu_scweekhos_m (factory_code varchar, base_series_code varchar, produce_config_code varchar, produce_type varchar,
  eigteen_code varchar, car_color varchar, incolor varchar, product_line_diff varchar, plan_year varchar, plan_month varchar, car_brand varchar,
  is_enable varchar, scweekhos_m_id varchar, creator varchar, modifier varchar);
CREATE TABLE t_ve_bu_weekhos_d (weekhos_m_id varchar, is_enable varchar, plan_days timestamp, plany_qty numeric, job_week varchar,
  weekhos_d_id varchar, creator varchar, modifier varchar);
CREATE TABLE t_ve_bu_weekhos_m (factory_code varchar, weekhos_m_id varchar, is_enable varchar, plan_year varchar, plan_month varchar,
  car_brand varchar, base_series_code varchar, produce_config_code varchar, produce_type varchar, eigteen_code varchar, car_color varchar,
  incolor varchar, product_line_diff varchar, creator varchar, modifier varchar);
-- 006 Report
CREATE TABLE t_ai_bu_insure_order (force_insure_return_gain varchar, bu_insure_return_gain varchar, vin varchar, dlr_id varchar, link_no varchar,
  force_insuree_policy_no varchar, insur_sort numeric, is_enable varchar, bu_insur_policy_no varchar);
CREATE TABLE t_mdm_gender (gender_name varchar, gender_code varchar);
CREATE TABLE t_pa_bu_dlr_storage (store_cost numeric, part_no varchar, part_id varchar, dlr_id varchar);
CREATE TABLE t_ve_adc_ve_carseries (cname varchar, ve_carseries_id varchar, dmsnetcode varchar);
CREATE TABLE t_ve_bu_banlance_defined (is_balance varchar, vin varchar, is_enable varchar, dlr_id varchar, banlance_defined_id varchar,
  creator varchar, modifier varchar, sys_guid varchar, last_updated_date timestamp);
CREATE TABLE t_ve_bu_come_order (dlr_id varchar, created_date timestamp);
CREATE TABLE t_ve_bu_kpis_report (calculate_date varchar, dlr_come_add_deliver numeric, dlr_come_remain_deliver numeric,
  dlr_come_order_deliver numeric, dlr_retain_add_deliver numeric, dlr_retain_remain_deliver numeric, dlr_retain_order_deliver numeric,
  dlr_develop_add_deliver numeric, dlr_develop_remain_deliver numeric, dlr_develop_order_deliver numeric, direct_net_deliver numeric,
  no_direct_net_deliver numeric, vip_cust_deliver numeric, dlr_id varchar, base_car_series_code varchar, dlr_uc_replace varchar,
  advice_amount numeric, dlr_come_one numeric, dlr_come_two numeric, dlr_come_thr numeric, dlr_come_for numeric, dlr_come_fiv numeric,
  dlr_come_six varchar, dlr_retain_one numeric, dlr_retain_two numeric, dlr_retain_thr numeric, dlr_retain_for numeric, dlr_retain_fiv numeric,
  dlr_retain_six varchar, dlr_develop_one numeric, dlr_develop_two numeric, dlr_develop_thr numeric, dlr_develop_for numeric,
  dlr_develop_fiv numeric, dlr_develop_six varchar, dlr_come_intent_h numeric, dlr_come_intent_a numeric, dlr_come_intent_b numeric,
  dlr_retain_intent_h numeric, dlr_retain_intent_a numeric, dlr_retain_intent_b numeric, dlr_develop_intent_h numeric, dlr_develop_intent_a numeric,
  dlr_develop_intent_b varchar, dlr_come_retain_intent numeric, dlr_remain_retain_intent numeric, dlr_develop_retain_intent varchar,
  dlr_come_add_order numeric, dlr_retain_add_order numeric, dlr_develop_add_order numeric, dlr_come_remain_order numeric,
  dlr_retain_remain_order numeric, dlr_develop_remain_order varchar, drl_come_retain_order numeric, drl_remain_retain_order numeric,
  drl_develop_remain_order varchar, ca_emp_id varchar, dlr_come_club numeric, dlr_retain_club numeric, dlr_develop_club numeric);
CREATE TABLE t_ve_bu_order_remain (car_config_id varchar, remain_num numeric, car_brand_code varchar, created_date timestamp, dlr_id varchar,
  car_color_id varchar, car_incolor_id varchar);
CREATE TABLE t_ve_bu_outstanding (dlr_id varchar, car_config_id varchar, sale_order_code varchar, car_brand_code varchar, sale_order_date timestamp,
  cust_name varchar, cust_mobile varchar, order_type varchar, sale_order_state varchar, car_color_id varchar, car_incolor_id varchar);
CREATE TABLE t_ve_bu_rne_baseseries (aveprecision varchar, base_series_id varchar, dlr_id varchar, adaptmonth varchar, n1_month varchar);
CREATE TABLE t_ve_bu_rne_baseseries_all (aveprecision varchar, dlr_id varchar, car_brand_code varchar, adaptmonth varchar, n1_month varchar);
CREATE TABLE t_ve_bu_rne_cartype (aveprecision varchar, small_car_type_id varchar, dlr_id varchar, adaptmonth varchar, n1_month varchar);
CREATE TABLE t_ve_bu_rne_distribute_to_num (roll_need varchar, roll_handout varchar, dlr_id varchar, small_car_type_id varchar, adaptmonth varchar,
  is_enable varchar);
CREATE TABLE t_ve_bu_unpb_info (vin varchar);
CREATE TABLE t_ve_ca_kpis_plan_3m (dlr_id varchar, year_month varchar, before_plan_qty numeric, middle_plan_qty numeric, after_plan_qty numeric,
  plan_type varchar);
CREATE TABLE t_ve_ca_kpis_plan_source (dlr_id varchar, year_month varchar, come_order_way_num numeric, bykh numeric, exp_cust_way_num numeric,
  reptype varchar);
CREATE TABLE t_ve_cap_ca_activity_result (fail_reason varchar, created_date timestamp, dlr_id varchar, failer_car_type varchar, intent_result varchar, lost_control_caution varchar, intent_car_type varchar);
CREATE TABLE t_ve_cap_ca_intent_customer (cust_intent_code varchar, dlr_id varchar, asc_id varchar);
CREATE TABLE t_ve_cap_ca_kpis_plan_take (base_car_series_code varchar, year_month varchar, before_plan_qty numeric, middle_plan_qty numeric,
  after_plan_qty numeric, dlr_id varchar);
CREATE TABLE t_ve_cap_kpis_date_sum (kpis_value numeric, dlr_id varchar, base_car_series_code varchar, kpis_id varchar, kpis_date timestamp,
  car_brand_code varchar, intent_level_code varchar, info_source numeric);
CREATE TABLE t_ve_cap_kpis_original_ad (year_month varchar, ad_invest varchar, dlr_id varchar);
CREATE TABLE t_ve_cap_vopr_dlrkpi_info (dlr_id varchar, car_brand_code varchar, kpi_year_and_month varchar, dealer_fact_num numeric,
  test_drive_car_num numeric, add_new_customer_num numeric, add_intent_order_num numeric, leave_intent_order_num numeric,
  add_intent_customer_num numeric, retain_sale_car_num numeric, delivery_qty numeric, dealer_plan_num numeric, is_enable varchar);
CREATE TABLE t_ve_daily_dlr_storage (dlr_id varchar, car_config_id varchar, car_brand_code varchar, daily_time timestamp, engine_no varchar,
  vin varchar, car_color_id varchar, car_incolor_id varchar);
CREATE TABLE t_ve_daily_dlr_store (daily_num numeric, dlr_id varchar, car_config_id varchar, car_brand_code varchar, daily_time timestamp,
  car_color_id varchar, car_incolor_id varchar, dlr_store_type varchar);
CREATE TABLE t_ve_daily_storage (car_brand_code varchar, daily_num numeric, car_config_id varchar, car_color_id varchar, car_incolor_id varchar,
  daily_time timestamp, stock_type varchar, car_house_name varchar, dlr_id varchar, car_stock_house_id varchar, is_enable varchar);
CREATE TABLE t_ve_month_storage (car_brand_code varchar, car_brand_cn varchar, car_series_id varchar, car_series_code varchar, car_series_cn varchar,
  base_series_id varchar, base_series_code varchar, base_car_series_cn varchar, small_car_type_cn varchar, car_config_id varchar,
  car_config_code varchar, car_color_id varchar, car_color_code varchar, car_color_name varchar, car_incolor_id varchar, car_incolor_code varchar,
  car_incolor_name varchar, engine_no varchar, vin varchar, assing_code varchar, offline_per_date timestamp, offline_date timestamp,
  car_stock_house_id varchar, move_state varchar, zc_car_stock_house_id varchar, zr_car_stock_house_id varchar, dq_car_stock_house_id varchar,
  car_key_no varchar, zc_house_date timestamp, zr_house_date timestamp, host_quality_state varchar, pdi_limit numeric, over_store_limit numeric,
  logistics_limit numeric, shift_out_stock_limit numeric, lease_limit numeric, remark varchar, dlr_id varchar, area_id varchar,
  assgin_dlr_id varchar, assgin_area_id varchar, storge_type varchar, daily_time timestamp, host_limit_state varchar, host_limitr_eason_id varchar,
  etpt_car varchar);
CREATE TABLE t_ve_monthly_dlr_storage (pv_instore_date timestamp, vin varchar, first_in_dlrstock_date timestamp, move_state varchar,
  out_confirim_date timestamp, remark varchar, dlr_id varchar, record_time timestamp, car_brand_code varchar, engine_no varchar,
  car_place_name varchar, car_config_id varchar, car_color_id varchar, car_incolor_id varchar);
CREATE TABLE v_ve_base_orgrelation (area_name varchar, big_area_name varchar, small_area_name varchar, province_name varchar, city_name varchar,
  city_id varchar);
CREATE TABLE v_ve_cap_newkpis_cmt_plan (kpis_value numeric, order_no varchar, kpis_date timestamp, car_brand_code varchar,
  base_car_series_code varchar, big_area_name varchar, reference_name varchar, dlr_short_name varchar);
CREATE TABLE v_ve_cap_newkpis_comeround (base_car_series_code varchar);
CREATE TABLE v_ve_cap_newkpis_consignment (car_brand_code varchar, base_car_series_code varchar, kpis_date timestamp, order_no varchar,
  big_area_name varchar, reference_name varchar, dlr_short_name varchar, dlr_id varchar, kpis_value numeric);
CREATE TABLE v_ve_cap_newkpis_dlr_cmt (kpis_date timestamp, car_brand_code varchar, base_car_series_code varchar, base_car_series_cn varchar);
CREATE TABLE v_ve_cap_newkpis_lading (car_brand_code varchar, base_car_series_code varchar, kpis_date timestamp, order_no varchar,
  big_area_name varchar, reference_name varchar, dlr_short_name varchar, dlr_id varchar, kpis_value numeric);
CREATE TABLE v_ve_cap_newkpis_ladingplan (kpis_value numeric, order_no varchar, kpis_date timestamp, car_brand_code varchar,
  base_car_series_code varchar, big_area_name varchar, reference_name varchar, dlr_short_name varchar);
CREATE TABLE v_ve_cap_newkpis_net_cmt (kpis_date timestamp, car_brand_code varchar, base_car_series_code varchar, base_car_series_cn varchar);
CREATE TABLE v_ve_cap_newkpis_storage (car_brand_code varchar, base_car_series_code varchar, kpis_date timestamp, order_no varchar,
  big_area_name varchar, reference_name varchar, dlr_short_name varchar, dlr_id varchar, dlr_code varchar, kpis_value numeric);
CREATE TABLE v_ve_cap_newkpis_total_cmt (kpis_date timestamp, car_brand_code varchar, base_car_series_code varchar, base_car_series_cn varchar);
CREATE TABLE v_ve_cap_newkpis_vip_cmt (kpis_date timestamp, car_brand_code varchar, base_car_series_code varchar, base_car_series_cn varchar);
CREATE TABLE v_ve_oem_product_mv (car_brand_cn varchar, car_series_cncode varchar, base_series_cncode varchar, small_car_type_code varchar,
  car_config_code varchar, car_color_namecode varchar, car_incolor_namecode varchar, car_config_id varchar, car_color_id varchar,
  car_incolor_id varchar, car_brand_code varchar);
-- 006 Sale
CREATE TABLE t_se_bu_work_order_d (check_emp_id varchar, check_emp_name varchar, repair_order_id varchar, is_enable varchar);
CREATE TABLE t_ve_bu_distribute_his (batch_assign_priority varchar, purchase_order_type_id varchar, base_series_id varchar,
  batch_assign_factor varchar, assign_date timestamp);
CREATE TABLE t_ve_bu_monht_plan (last_updated_date timestamp, is_enable varchar, modifier varchar, dlr_id varchar, making_years varchar,
  sale_plan_month_id varchar, ca_emp_id varchar, monht_plan_state varchar, direct_deliver_one varchar, direct_deliver_two varchar,
  direct_deliver_thr varchar, no_direct_deliver_one varchar, no_direct_deliver_two varchar, no_direct_deliver_thr varchar, vip_deliver_one varchar,
  vip_deliver_two varchar, vip_deliver_thr varchar, dlr_deliver_one varchar, dlr_deliver_two varchar, dlr_deliver_thr varchar,
  exhibition_room_deliver_one varchar, exhibition_room_deliver_two varchar, exhibition_room_deliver_thr varchar,
  dlr_retain_intent_deliver_one varchar, dlr_retain_intent_deliver_two varchar, dlr_retain_intent_deliver_thr varchar,
  dlr_retain_intent_order_one varchar, dlr_retain_intent_order_two varchar, dlr_retain_intent_order_thr varchar, dlr_new_intent_deliver_one varchar,
  dlr_new_intent_deliver_two varchar, dlr_new_intent_deliver_thr varchar, come_new_intent_order_deliver varchar, retain_intent_order_deliver varchar,
  develop_intent_order_deliver varchar, dlr_new_intent_order_one varchar, dlr_new_intent_order_two varchar, dlr_new_intent_order_thr varchar,
  come_new_intent_order varchar, retain_new_intent_order varchar, develop_new_intent_order varchar, come_add_intent varchar,
  retain_add_intent varchar, develop_add_intent varchar, come_batch varchar, retain_batch varchar, develop_batch varchar, dirver_qty numeric,
  acce_price numeric, insure_fee numeric, replace_qty numeric, dlr_replace_qty numeric, created_date timestamp, creator varchar,
  car_brand_code varchar);

-- The SQL names tables also through their Oracle owners (MDM.T_MDM_..., VE.T_VE_..., CYVATRA....): each owner sees every table.
DO $$
DECLARE o text; t text;
BEGIN
  FOREACH o IN ARRAY ARRAY['mdm', 'cyvatra', 've', 'fi', 'pa', 'ai', 'ifs'] LOOP
    EXECUTE format('CREATE SCHEMA %I', o);
    FOR t IN SELECT tablename FROM pg_tables WHERE schemaname = 'public' LOOP
      EXECUTE format('CREATE VIEW %I.%I AS SELECT * FROM public.%I', o, t, t);
    END LOOP;
    -- and every function that returns one value (CYVATRA.F_DB_GETLOOKVALUE(...)).
    FOR t IN SELECT format('CREATE FUNCTION %I.%I(%s) RETURNS %s LANGUAGE sql STABLE AS %L', o, proname, pg_get_function_identity_arguments(oid),
               pg_get_function_result(oid), format('SELECT public.%I(%s)', proname, (SELECT string_agg('$' || n, ', ') FROM generate_series(1, pronargs) n)))
             FROM pg_proc WHERE pronamespace = 'public'::regnamespace AND prokind = 'f' AND NOT proretset AND proallargtypes IS NULL LOOP
      EXECUTE t;
    END LOOP;
  END LOOP;
END $$;
-- The dealer view, too, is named through its owner (CYVATRA.V_CYVATRA_DLR_ORG_VE).
CREATE VIEW cyvatra.v_cyvatra_dlr_org_ve AS SELECT * FROM public.v_cyvatra_dlr_org_ve;
