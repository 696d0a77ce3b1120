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
  last_updated_date timestamp DEFAULT localtimestamp(0), update_control_id varchar, dlr_code varchar);
CREATE TABLE t_mdm_org_dept (
  dept_id varchar PRIMARY KEY, dept_code varchar, dept_name varchar, dept_desc varchar, parent_dept_id varchar,
  dlr_id varchar, link_id varchar, is_dlr_dept varchar, order_no numeric, is_enable varchar DEFAULT '1',
  creator varchar, created_date timestamp DEFAULT localtimestamp(0), modifier varchar,
  last_updated_date timestamp DEFAULT localtimestamp(0), update_control_id varchar, built_in varchar, car_brand_code varchar, dept_type varchar, org_id varchar);
CREATE TABLE t_mdm_org_station (
  station_id varchar PRIMARY KEY, station_code varchar, station_name varchar, dept_id varchar, link_id varchar,
  is_dlr_station varchar, is_dlr_dept varchar, is_center varchar, is_first_station varchar, is_interview varchar,
  is_pv_manager varchar, is_require_evaluate varchar, is_enable varchar DEFAULT '1', modifier varchar,
  last_updated_date timestamp DEFAULT localtimestamp(0), creator varchar);
CREATE TABLE t_mdm_org_dlr (
  dlr_id varchar PRIMARY KEY, dlr_code varchar, dlr_short_name varchar, dlr_full_name varchar, dlr_en_name varchar,
  parent_dlr_id varchar, org_type varchar, dlr_type varchar, dlr_level varchar, dlr_status varchar, company_id varchar,
  car_brand_code varchar, province_id varchar, city_id varchar, county_id varchar, big_area_id varchar,
  small_area_id varchar, link_addr varchar, legal_person varchar, manager_name varchar, manager_tel varchar,
  sale_tel varchar, sale_fax varchar, service_tel varchar, service_fax varchar, pv_comp_code varchar,
  sap_dlr_id varchar, remark varchar, order_no numeric, is_enable varchar DEFAULT '1', creator varchar,
  created_date timestamp DEFAULT localtimestamp(0), modifier varchar,
  last_updated_date timestamp DEFAULT localtimestamp(0), update_control_id varchar, ai_dlr_code varchar, belong_module varchar, cap_dlr_code varchar, certificate_flag varchar, climate_status varchar, comp_type varchar, dlr_buss_date timestamp, dlr_name_old varchar, dlr_sort varchar, emission_standard varchar, guno varchar, link_dlr_id varchar, net_id varchar, online_flag varchar, online_time timestamp, p_dlr_code varchar, register_money numeric, s_dlr_code varchar, uc_dlr_code varchar, v_dlr_code varchar, init_date timestamp);
CREATE TABLE t_mdm_car_brand (
  car_brand_code varchar PRIMARY KEY, car_brand_cn varchar, car_brand_en varchar, order_no numeric,
  is_enable varchar DEFAULT '1'
);
CREATE TABLE t_cyvatra_sys_position (
  position_id varchar PRIMARY KEY, position_code varchar, position_name varchar, org_realation_type varchar,
  built_in varchar, is_enable varchar DEFAULT '1', creator varchar, created_date timestamp DEFAULT localtimestamp(0),
  modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0)
);

-- Lookups and value lists
CREATE TABLE t_cyvatra_lookup_type (
  lookup_type_code varchar PRIMARY KEY, lookup_type_name varchar, lookup_value_table varchar,
  is_enable varchar DEFAULT '1'
);
CREATE TABLE t_cyvatra_lookup_value (
  lookup_type_code varchar, lookup_type_name varchar, lookup_value_code varchar, lookup_value_name varchar,
  attribute1 varchar, attribute2 varchar, attribute3 varchar, attribute4 varchar, attribute5 varchar,
  order_no numeric, is_enable varchar DEFAULT '1', creator varchar, created_date timestamp DEFAULT localtimestamp(0),
  modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0), update_control_id varchar
);
CREATE TABLE t_eap_sys_values_list (
  dic_id varchar, dic_type varchar, dic_key varchar, dic_value varchar, enabled varchar DEFAULT '1', remark varchar
);
CREATE FUNCTION f_db_getlookvalue(varchar, varchar, varchar) RETURNS varchar LANGUAGE sql STABLE
  AS $$ SELECT max(lookup_value_name) FROM t_cyvatra_lookup_value WHERE lookup_type_code = $1 AND lookup_value_code = $2 $$;
CREATE FUNCTION f_cyvatra_get_empname_by_userid(varchar) RETURNS varchar LANGUAGE sql STABLE
  AS $$ SELECT max(e.emp_name) FROM t_eap_sys_user u JOIN t_mdm_org_employee e ON e.emp_id = u.emp_id WHERE u.user_id = $1 $$;

-- Messages and announcements (notify)
CREATE TABLE t_cyvatra_sys_sending_msg (
  msg_id varchar PRIMARY KEY, msg_title varchar, msg_content varchar, sending_flag varchar, source_id varchar,
  dlr_id varchar, attribute1 varchar, creator varchar, created_date timestamp DEFAULT localtimestamp(0),
  modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0)
);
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
  last_updated_date timestamp DEFAULT localtimestamp(0), update_control_id varchar
, sys_info_id varchar, business_modle varchar, remark varchar, creator varchar, created_date timestamp DEFAULT localtimestamp(0), sdp_org_id varchar, sdp_user_id varchar);
CREATE TABLE t_cyvatra_sys_file_upload_info (
  upload_id varchar PRIMARY KEY, scene_code varchar, link_code varchar, at_file_name varchar, file_src varchar,
  file_size varchar, upload_time timestamp, server_m_ipaddr varchar, server_m_port varchar, attribute1 varchar,
  attribute2 varchar, is_enable varchar DEFAULT '1', creator varchar, created_date timestamp DEFAULT localtimestamp(0), modifier varchar, update_control_id varchar, upload_emp varchar);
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
CREATE TABLE t_cyvatra_sys_emp_send_info (created_date timestamp DEFAULT localtimestamp(0), creator varchar, emp_id varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, rec_email varchar, rec_mobile varchar, update_control_id varchar);
CREATE TABLE t_cyvatra_sys_file_addr (attribute2 varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, dic_key varchar, dic_type varchar, dic_value varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), link_module varchar, modifier varchar, org_type varchar, scene_code varchar, server_m_code varchar, server_m_id varchar, server_m_ipaddr varchar, server_m_name varchar, server_m_pawd varchar, server_m_port varchar, server_m_user varchar, update_control_id varchar);
CREATE TABLE t_cyvatra_sys_file_upload_scene (attribute2 varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, is_brand_file varchar, is_date_file varchar, is_enable varchar DEFAULT '1', is_org_file varchar, last_updated_date timestamp DEFAULT localtimestamp(0), link_module varchar, modifier varchar, org_type varchar, scene_catalog varchar, scene_code varchar, scene_id varchar, scene_name varchar, server_m_code varchar, server_m_id varchar, update_control_id varchar);
CREATE TABLE t_cyvatra_sys_info_log (attribute1 varchar, attribute2 varchar, attribute3 varchar, attribute4 varchar, attribute5 varchar, business_modle varchar, car_brand_code varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, dlr_id varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, modle_subclass varchar, parameter_code varchar, parameter_name varchar, parameter_value varchar, remark varchar, sdp_org_id varchar, sdp_user_id varchar, sys_info_id varchar, sys_info_log_id varchar, update_control_id varchar);
CREATE TABLE t_cyvatra_sys_msg_module (belongto_code varchar, content_module varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, module_code varchar, module_id varchar, module_name varchar, title_module varchar, update_control_id varchar);
CREATE TABLE t_cyvatra_sys_position_detail (created_date timestamp DEFAULT localtimestamp(0), creator varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, position_code varchar, position_detail_id varchar, position_id varchar, station_code varchar, station_id varchar, update_control_id varchar);
CREATE TABLE t_cyvatra_sys_scene_setting (attribute1 varchar, belongto varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), link_id varchar, lookup_type_code varchar, lookup_value_code varchar, lookup_value_name varchar, modifier varchar, org_id varchar, scene_code varchar, scene_desc varchar, scene_id varchar, send_type varchar, update_control_id varchar);
CREATE TABLE t_cyvatra_sys_scene_setting_d (attribute1 varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, receiver varchar, receiver_type varchar, receive_obj varchar, scene_detail_id varchar, update_control_id varchar);
CREATE TABLE t_cyvatra_sys_sendding_rel (announcement_id varchar, attribute1 varchar, bill_no varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, emp_id varchar, form_id varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, module_id varchar, sending_link_id varchar, send_type varchar, update_control_id varchar, module_rel_id varchar);
CREATE TABLE t_cyvatra_sys_sending_account (attribute1 varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, org_code varchar, org_name varchar, org_type varchar, send_acc_id varchar, server_ip_addr varchar, server_port varchar, update_control_id varchar, user_name varchar, user_password varchar);
CREATE TABLE t_cyvatra_sys_sending_custom (announcement_id varchar, attribute1 varchar, attribute2 varchar, attribute3 varchar, bill_no varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, emp_id varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, module_id varchar, rec_mobile varchar, sending_link_id varchar, send_type varchar, send_user_id varchar, update_control_id varchar);
CREATE TABLE t_cyvatra_version_annoucement (attribute1 varchar, attribute2 varchar, belong_module varchar, content_after varchar, content_before varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, remark varchar, unique_id varchar, update_control_id varchar, version_no varchar);
CREATE TABLE t_cyvatra_wxpay_record (amount numeric, attach_data varchar, begin_time timestamp, busi_no varchar, busi_type varchar, content varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, dlr_cust_no varchar, dlr_id varchar, dlr_wei_account varchar, gathering_order varchar, gathering_order_code varchar, is_enable varchar DEFAULT '1', jsonqrcode varchar, last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, status varchar, unique_id varchar, update_control_id varchar, wei_no varchar, vin varchar);
CREATE TABLE t_cyvatra_wxpay_wastebook (amount numeric, attach_data varchar, busi_no varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, end_time timestamp, feetype varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), lookup_type_code varchar, modifier varchar, pay_no varchar, status varchar, update_control_id varchar, wastebook_id varchar, wei_account varchar, ip varchar);
CREATE TABLE t_eap_sys_form_function (created_date timestamp DEFAULT localtimestamp(0), creator varchar, form_id varchar, function_code varchar, function_id varchar, function_name varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, update_control_id varchar);
CREATE TABLE t_eap_sys_menu (config_function varchar, config_id varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, enabled varchar, form_id varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), menu_code varchar, menu_id varchar, menu_name varchar, menu_order varchar, menu_type varchar, modifier varchar, parent_menu_id varchar, role_id varchar, update_control_id varchar, user_id varchar);
CREATE TABLE t_eap_sys_organization (admin_id varchar, attribute1 varchar, companyid varchar, created_by varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, emp_id varchar, enabled varchar, is_enable varchar DEFAULT '1', last_updated_by varchar, last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, org_code varchar, org_desc varchar, org_id varchar, org_layer varchar, org_name varchar, org_order varchar, org_realation_id varchar, org_tree_id varchar, org_type varchar, parent_org_id varchar, parent_org_id_list varchar, parent_org_realation_id varchar, parent_org_type varchar, update_control_id varchar, warehouse_id varchar);
CREATE TABLE t_eap_sys_organization_real (attribute1 varchar, companyid varchar, created_by varchar, created_date timestamp DEFAULT localtimestamp(0), created_time timestamp, creator varchar, dept_code varchar, dept_name varchar, enabled varchar, is_enable varchar DEFAULT '1', last_updated_by varchar, last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, org_code varchar, org_desc varchar, org_id varchar, org_name varchar, org_realation_id varchar, org_realation_type varchar, org_type varchar, parent_org_realation_id varchar, update_control_id varchar);
CREATE TABLE t_eap_sys_role (created_by varchar, created_date timestamp DEFAULT localtimestamp(0), created_time timestamp, creator varchar, dept_id varchar, enabled varchar, is_enable varchar DEFAULT '1', last_updated_by varchar, last_updated_date timestamp DEFAULT localtimestamp(0), last_updated_time timestamp, modifier varchar, role_code varchar, role_desc varchar, role_id varchar, role_name varchar, update_control_id varchar, user_id varchar);
CREATE TABLE t_eap_sys_role_org (created_by varchar, created_date timestamp DEFAULT localtimestamp(0), created_time timestamp, creator varchar, enabled varchar, is_enable varchar DEFAULT '1', last_updated_by varchar, last_updated_date timestamp DEFAULT localtimestamp(0), last_updated_time timestamp, modifier varchar, org_realation_id varchar, org_realation_type varchar, role_id varchar, role_org_id varchar, role_org_type varchar, update_control_id varchar, user_id varchar);
CREATE TABLE t_eap_sys_role_priv (created_date timestamp DEFAULT localtimestamp(0), creator varchar, form_id varchar, function_code varchar, function_id varchar, function_name varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), menu_id varchar, menu_l varchar, menu_name varchar, modifier varchar, object_id varchar, object_type varchar, role_id varchar, table_id varchar, update_control_id varchar);
CREATE TABLE t_eap_sys_role_user (created_date timestamp DEFAULT localtimestamp(0), creator varchar, form_id varchar, group_name varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), menu_id varchar, menu_name varchar, menu_order varchar, modifier varchar, org_real_id varchar, parent_menu_id varchar, role_id varchar, table_id varchar, update_control_id varchar, user_id varchar);
CREATE TABLE t_mdm_dlr_cust_info (created_date timestamp DEFAULT localtimestamp(0), creator varchar, cust_name varchar, dlr_cust_no varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, update_control_id varchar);
CREATE TABLE t_mdm_emp_warehouse_rel (created_date timestamp DEFAULT localtimestamp(0), creator varchar, emp_id varchar, emp_warehouse_id varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, org_id varchar, update_control_id varchar, warehouse_id varchar);
CREATE TABLE t_mdm_org_account (created_date timestamp DEFAULT localtimestamp(0), creator varchar, dept_id varchar, emp_id varchar, end_time timestamp, is_dlr_station varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), login_id varchar, login_name varchar, modifier varchar, org_code varchar, org_id varchar, password varchar, start_time timestamp, update_control_id varchar, user_id varchar, user_level varchar, user_name varchar, user_type varchar);
CREATE TABLE t_mdm_org_big_area (area_id varchar, big_area_code varchar, big_area_id varchar, big_area_name varchar, car_brand varchar, car_brand_code varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, order_no numeric, small_area_code varchar, small_area_id varchar, small_area_name varchar, update_control_id varchar);
CREATE TABLE t_mdm_org_brand_r (car_brand_code varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, emp_id varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), link_id varchar, login_id varchar, modifier varchar, org_code varchar, org_id varchar, org_name varchar, relation_id varchar, relation_type varchar, remark varchar, update_control_id varchar, user_level varchar, user_type varchar);
CREATE TABLE t_mdm_org_city (city_code varchar, city_id varchar, city_level varchar, city_name varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, order_no numeric, province_id varchar, small_area_id varchar, update_control_id varchar);
CREATE TABLE t_mdm_org_community (city_id varchar, county_code varchar, county_id varchar, county_name varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, update_control_id varchar);
CREATE TABLE t_mdm_org_dlr_service_info (car_license_firstsect varchar, companyid varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, dlr_id varchar, is_enable varchar DEFAULT '1', is_sendfinishsms varchar, last_updated_date timestamp DEFAULT localtimestamp(0), link_id varchar, modifier varchar, org_name varchar, org_tree_id varchar, parent_org_tree_id varchar, tree_type varchar, update_control_id varchar);
CREATE TABLE t_mdm_org_dlr_sort (belong_id varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, dlr_id varchar, dlr_sort_id varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), link_id varchar, modifier varchar, module_code varchar, order_no numeric, org_belong_type varchar, org_code varchar, org_name varchar, parent_org_tree_id varchar, remark varchar, update_control_id varchar);
CREATE TABLE t_mdm_org_employee_br (belong_module varchar, car_brand_code varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, emp_id varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, station_id varchar, station_type varchar, update_control_id varchar, user_name varchar);
CREATE TABLE t_mdm_org_employee_station (belong_module varchar, car_brand_code varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, dlr_id varchar, emp_id varchar, emp_station_id varchar, head_manager varchar, is_enable varchar DEFAULT '1', is_frozen varchar, last_updated_date timestamp DEFAULT localtimestamp(0), leave_date timestamp, modifier varchar, sdp_org_id varchar, sdp_user_id varchar, station_id varchar, station_type varchar, update_control_id varchar);
CREATE TABLE t_mdm_org_group (addr varchar, addr_street varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, dlr_id varchar, email varchar, group_id varchar, group_name varchar, group_tel varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, principal_name varchar, remark varchar, team_code varchar, update_control_id varchar, user_id varchar);
CREATE TABLE t_mdm_org_group_area (created_date timestamp DEFAULT localtimestamp(0), creator varchar, dlr_id varchar, group_area_id varchar, group_area_name varchar, group_id varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, remark varchar, update_control_id varchar);
CREATE TABLE t_mdm_org_group_area_d (addr varchar, addr_street varchar, area_dlr_id varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, dlr_id varchar, email varchar, group_area_id varchar, group_area_name varchar, group_id varchar, group_name varchar, group_tel varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, remark varchar, team_code varchar, update_control_id varchar);
CREATE TABLE t_mdm_org_info (addr varchar, addr_street varchar, admin_id varchar, car_brand_code varchar, companyid varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, dept_id varchar, dlr_id varchar, email varchar, emp_id varchar, group_id varchar, group_tel varchar, is_enable varchar DEFAULT '1', is_start_monitor varchar, is_update_emp varchar, is_update_org varchar, is_update_user varchar, last_updated_date timestamp DEFAULT localtimestamp(0), link_id varchar, login_name varchar, modifier varchar, org_belong_type varchar, org_code varchar, org_id varchar, org_name varchar, org_type varchar, parent_org_id varchar, principal_name varchar, pv_comp_code varchar, scene_code varchar, scene_id varchar, station_type varchar, supplier_code varchar, supplier_desc varchar, supplier_id varchar, supplier_name varchar, team_code varchar, tree_type varchar, update_control_id varchar, warehouse_code varchar, warehouse_id varchar, warehouse_name varchar, warehouse_org_code varchar, warehouse_org_id varchar);
CREATE TABLE t_mdm_org_province (created_date timestamp DEFAULT localtimestamp(0), creator varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, order_no numeric, province_code varchar, province_id varchar, province_name varchar, update_control_id varchar);
CREATE TABLE t_mdm_org_relation (companyid varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, dept_code varchar, dept_id varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), link_id varchar, modifier varchar, org_belong_type varchar, org_code varchar, org_tree_id varchar, parent_org_tree_id varchar, parent_org_type varchar, relation_pk_id varchar, role_name varchar, tree_type varchar, update_control_id varchar);
CREATE TABLE t_mdm_org_relation_real (area_code varchar, car_brand_code varchar, companyid varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, dept_code varchar, dept_id varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), link_id varchar, modifier varchar, org_belong_type varchar, org_code varchar, org_id varchar, org_name varchar, org_real_id varchar, org_tree_id varchar, parent_org_tree_id varchar, station varchar, tree_type varchar, update_control_id varchar);
CREATE TABLE t_mdm_org_small_area (area_id varchar, big_area_code varchar, big_area_id varchar, big_area_name varchar, car_brand_code varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, dept_code varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, order_no numeric, small_area_code varchar, small_area_id varchar, small_area_name varchar, update_control_id varchar);
CREATE TABLE t_mdm_org_supplier (admin_id varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, sdp_org_id varchar, sdp_user_id varchar, supplier_code varchar, supplier_desc varchar, supplier_id varchar, supplier_name varchar, update_control_id varchar);
CREATE TABLE t_mdm_org_warehouse (created_date timestamp DEFAULT localtimestamp(0), creator varchar, is_enable varchar DEFAULT '1', is_start_monitor varchar, is_update_emp varchar, is_update_org varchar, is_update_user varchar, is_virtual_store varchar, last_updated_date timestamp DEFAULT localtimestamp(0), link_id varchar, modifier varchar, org_admin_id varchar, org_type varchar, sdp_org_id varchar, sdp_user_id varchar, update_control_id varchar, warehou varchar, warehouse_code varchar, warehouse_id varchar, warehouse_name varchar, warehouse_org_code varchar, warehouse_org_desc varchar, warehouse_org_id varchar, warehouse_org_name varchar);
CREATE TABLE t_mdm_org_zone (area_code varchar, area_id varchar, area_name varchar, big_area_code varchar, big_area_name varchar, car_brand_code varchar, created_date timestamp DEFAULT localtimestamp(0), creator varchar, is_enable varchar DEFAULT '1', last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, order_no numeric, org_tree_id varchar, update_control_id varchar);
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

-- WeChat payment: the signed-in dealer's public account, and the address of the WeChat pay stand-in (stubs/WxPay)
INSERT INTO t_cyvatra_db_weixin_set (weixin_set_id, wechatcode, wechatname, dlr_id, dlr_code) VALUES ('WX1', 'gh_pv', '乘用车公司服务号', 'HOST', 'PV');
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
CREATE TABLE v_ve_base_cartypeconfig (car_brand_code varchar, car_brand_cn varchar, car_series_id varchar, car_series_code varchar, car_series_cn varchar, car_series_cncode varchar, car_series_en varchar, car_series_order_no numeric, base_series_id varchar, base_series_code varchar, base_series_cncode varchar, base_car_series_cn varchar, base_car_series_cncode varchar, base_car_series_en varchar, base_series_order_no numeric, large_car_type_id varchar, large_car_type_code varchar, large_car_type_cn varchar, large_car_type_en varchar, small_car_type_id varchar, small_car_type_code varchar, small_car_type_cn varchar, small_car_type_en varchar, small_car_type_order_no numeric, car_config_id varchar, car_config_code varchar, car_config_cn varchar, car_config_order_no numeric, std_car_id varchar, std_car_code varchar, std_car_cn varchar, std_car_en varchar, power_type varchar, speed_type varchar, let_standard varchar, engineer_type varchar, adapt_climate varchar, is_enable varchar DEFAULT '1');
CREATE TABLE t_ve_db_no_partake_assign_time (no_partake_assign_time_id varchar, car_config_id varchar, no_partake_begin_date timestamp, no_partake_end_date timestamp, is_online varchar, is_enable varchar DEFAULT '1', creator varchar, created_date timestamp DEFAULT localtimestamp(0), modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0), update_control_id varchar);

-- Finance: collected invoices and the SAP vouchers booked for them
CREATE TABLE t_ve_bu_inv_collect_m (collect_invoice_m_id varchar, collect_bill_no varchar, dlr_id varchar, applicant_name varchar, collect_span_begin timestamp, collect_span_end timestamp, invoice_no varchar, inv_amount numeric, astatus varchar, is_enable varchar DEFAULT '1', creator varchar, created_date timestamp DEFAULT localtimestamp(0), modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0), update_control_id varchar);
CREATE TABLE t_ve_fi_sapcredence (sapcredenceid varchar, collectno varchar, totalmoney numeric, accountyear varchar, credenceno varchar, credencedate varchar, detailnum varchar);
CREATE TABLE t_ve_bu_oth_inv (oth_inv_id varchar, oth_inv_collect_id varchar, inv_oth_status numeric);
CREATE TABLE t_ve_bu_oth_inv_collect (oth_inv_collect_id varchar);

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

-- Member payment (PayFormHelper, UICreditCardHelper): the scenes of member payments, settlements the member service missed, the
-- member cards and their credit cards as DCRM hands them down, credit card spending; the demo card M0000001 of stubs/Dcrm/dcrm.xml
-- at the signed-in dealer (PV, a member dealer), in scene 101 of scene type SE001
CREATE TABLE t_fi_bu_member_scene (member_scene_id varchar, scene_parent_code varchar, scene_parent_name varchar, scene_code varchar, scene_name varchar, remark varchar, car_brand_code varchar, is_enable varchar DEFAULT '1', update_control_id varchar);
CREATE TABLE t_fi_bu_member_waitbill (waitbill_id varchar, scene_code varchar, business_key varchar, main_key varchar, use_pv_point numeric, use_dlr_point numeric, use_card_amount numeric, fact_received_amount numeric, dlr_id varchar, dlr_code varchar, creator varchar, created_date timestamp DEFAULT localtimestamp(0), modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0), is_enable varchar DEFAULT '1', update_control_id varchar);
CREATE TABLE t_mdm_dcrm_card_info (vin varchar, ic_card_no varchar, card_degree_code varchar, card_degree_name varchar, dlr_code varchar, state varchar DEFAULT '0');
CREATE TABLE t_mdm_dcrm_credit_info (ic_card_no varchar, bank_code varchar, card_degree_name varchar, credit_dgree varchar, dlr_id varchar);
CREATE TABLE t_mdm_dcrm_credit_degree (card_degree_code varchar, card_degree_name varchar, dlr_id varchar);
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
CREATE TABLE IF NOT EXISTS t_mdm_dlr_car (vin varchar, car_license_no varchar);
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
  is_enable varchar DEFAULT '1', update_control_id varchar DEFAULT sys_guid());
CREATE TABLE IF NOT EXISTS t_ve_bu_sale_order_agent_d (sale_order_agent_d_id varchar, sale_order_agent_id varchar, agent_item_code varchar, agent_item_name varchar,
  agent_item_price numeric, agent_item_banc_fee numeric, dlr_id varchar, car_brand_code varchar, creator varchar, created_date timestamp DEFAULT now(), modifier varchar,
  last_updated_date timestamp DEFAULT now(), is_enable varchar DEFAULT '1', update_control_id varchar DEFAULT sys_guid());
CREATE TABLE IF NOT EXISTS t_ve_bu_sale_order_log (sale_order_log_id varchar, sale_order_d_id varchar, sale_order_code varchar, sub_sale_order_code varchar,
  car_config_id varchar, car_color_id varchar, car_incolor_id varchar, vin varchar, operate_type varchar, operate_date timestamp, operator varchar, buy_cust_id varchar,
  link_order_id varchar, remark varchar, dlr_id varchar, car_brand_code varchar, creator varchar, created_date timestamp DEFAULT now(), modifier varchar,
  last_updated_date timestamp DEFAULT now(), is_enable varchar DEFAULT '1', update_control_id varchar DEFAULT sys_guid());
CREATE TABLE IF NOT EXISTS t_ve_bu_sale_order_favo (sale_order_favo_id varchar, favo_state varchar, audit_date timestamp, audit_emp_id varchar, audit_desc varchar,
  modifier varchar, last_updated_date timestamp DEFAULT now(), update_control_id varchar DEFAULT sys_guid());
CREATE TABLE IF NOT EXISTS t_ve_bu_pur_require (month_plan_id varchar, demand_state varchar, modifier varchar, last_updated_date timestamp DEFAULT now(), update_control_id varchar DEFAULT sys_guid());
CREATE TABLE IF NOT EXISTS t_ve_bu_month_plan (month_plan_id varchar, plan_status varchar, audit_time timestamp, modifier varchar, last_updated_date timestamp DEFAULT now(),
  update_control_id varchar DEFAULT sys_guid());
CREATE TABLE IF NOT EXISTS t_ve_bu_import_total_order (total_id varchar, total_no varchar, total_qty numeric, total_status varchar, dlr_id varchar, creator varchar,
  created_date timestamp DEFAULT now(), modifier varchar, last_updated_date timestamp DEFAULT now(), is_enable varchar DEFAULT '1', update_control_id varchar DEFAULT sys_guid());
CREATE TABLE IF NOT EXISTS t_ve_bu_import_total_order_d (total_d_id varchar, total_id varchar, pur_order_d_id varchar, total_status varchar, dlr_id varchar, creator varchar,
  created_date timestamp DEFAULT now(), modifier varchar, last_updated_date timestamp DEFAULT now(), is_enable varchar DEFAULT '1', update_control_id varchar DEFAULT sys_guid());
-- Finance (005 Finance/DLRGathering, DFundHandle_Vnn): the dealer's gathering items, pay types and their pairs, member point
-- details, gathering order lines, the dealer's fund accounts.
CREATE TABLE IF NOT EXISTS t_fi_db_gathering_item (gathering_item_code varchar, gathering_item_name varchar, business_type varchar, dlr_id varchar, car_brand_code varchar, is_enable varchar DEFAULT '1', creator varchar, created_date timestamp DEFAULT localtimestamp(0), modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0), update_control_id varchar);
CREATE TABLE IF NOT EXISTS t_fi_db_pay_type (pay_type_code varchar, pay_type_p_code varchar, pay_type_c_code varchar, pay_type_name varchar, dlr_id varchar, car_brand_code varchar, is_enable varchar DEFAULT '1', creator varchar, created_date timestamp DEFAULT localtimestamp(0), modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0), update_control_id varchar);
CREATE TABLE IF NOT EXISTS t_fi_db_gathering_pay_rel (gathering_pay_rel_code varchar, dlr_id varchar, gathering_item_code varchar, pay_type_code varchar, car_brand_code varchar, is_enable varchar DEFAULT '1', creator varchar, created_date timestamp DEFAULT localtimestamp(0), modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0), update_control_id varchar);
CREATE TABLE IF NOT EXISTS t_fi_bu_point_detail (point_detail_id varchar, ic_card_no varchar, main_key varchar, bussiniss_key varchar, point_code varchar, is_other_point varchar, amount numeric, amount_money numeric, send_status varchar, scene varchar, balance_type varchar, is_dms_balance varchar, point_name varchar, dlr_id varchar, car_brand_code varchar, balance_state varchar, balance_man varchar, balance_date timestamp, dlr_cust_no varchar, sdp_user_id varchar, sdp_org_id varchar, is_enable varchar DEFAULT '1', creator varchar, created_date timestamp DEFAULT localtimestamp(0), modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0), update_control_id varchar);
CREATE TABLE IF NOT EXISTS t_fi_bu_gathering_order_d (gathering_order_d_id varchar, gathering_order_id varchar, pay_type varchar, fact_received_amount numeric, bank_id varchar, bank_name varchar, bank_account varchar, diff_amount numeric, diff_reason varchar, check_state varchar, check_emp_name varchar, check_date timestamp, remark varchar, balance_amount numeric, bill_type varchar, balance_type varchar, balance_bill_no varchar, bill_amount numeric, bill_no varchar, balance_bill_type varchar, invoice_date timestamp, voucher_state varchar, voucher_check_state varchar, dlr_id varchar, car_brand_code varchar, is_enable varchar DEFAULT '1', creator varchar, created_date timestamp DEFAULT localtimestamp(0), modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0), update_control_id varchar);
ALTER TABLE t_fi_bu_gathering_order_d ADD COLUMN IF NOT EXISTS invoice_date timestamp;
CREATE TABLE IF NOT EXISTS t_ve_db_dlr_oth_fund (dlr_fund_id varchar, dlr_id varchar, cash_type varchar, car_brand_code varchar, credit_quota numeric, is_enable varchar DEFAULT '1', creator varchar, created_date timestamp DEFAULT localtimestamp(0), modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0), update_control_id varchar);
-- the dealers the fund jobs accept (DPubFunFinance.IsDlr) and their fund log (DFundLog.AddFundLog)
CREATE TABLE IF NOT EXISTS t_ve_db_dlr_saleinfo (dlr_id varchar, dlr_code varchar, inv_name varchar);
CREATE TABLE IF NOT EXISTS t_vorg_organization (orgid numeric, dealerno varchar, saporgid varchar, copname_s varchar, invcopname varchar, status varchar);
CREATE TABLE IF NOT EXISTS t_fi_nondlr (dlr_id varchar, dlr_code varchar, sap_orgid varchar, dlr_short_name varchar, inv_name varchar, is_enable varchar DEFAULT '1');
CREATE TABLE IF NOT EXISTS t_ve_bu_dlr_account_r_log (dlr_account_r_log_id varchar, relate_type varchar, link_order_id varchar, dlr_id varchar, purcash_type_id varchar, car_brand_code varchar, business_type varchar, tran_amount numeric, business_date timestamp, remark varchar, creator varchar, modifier varchar, model_name varchar, log_status varchar);
-- 006 Customer (DIntentCustomer, DToShop, DTestDrive, DCustomerInfor, DVisitCustomer, DMarketingActivity): the tables of their configured statements
CREATE TABLE IF NOT EXISTS t_mdm_dlr_cust_intent ();
ALTER TABLE t_mdm_dlr_cust_intent ADD COLUMN IF NOT EXISTS intent_cust_no varchar, ADD COLUMN IF NOT EXISTS dlr_cust_no varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS ca_emp_id varchar, ADD COLUMN IF NOT EXISTS customer_source varchar, ADD COLUMN IF NOT EXISTS buy_form varchar, ADD COLUMN IF NOT EXISTS intent_level varchar, ADD COLUMN IF NOT EXISTS intent_car_type varchar, ADD COLUMN IF NOT EXISTS intent_car_color varchar, ADD COLUMN IF NOT EXISTS is_recommend varchar, ADD COLUMN IF NOT EXISTS is_vip varchar, ADD COLUMN IF NOT EXISTS intent_cust_type varchar, ADD COLUMN IF NOT EXISTS come_order_code varchar, ADD COLUMN IF NOT EXISTS pre_visit_date timestamp, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_mdm_bu_cust_assign_log ();
ALTER TABLE t_mdm_bu_cust_assign_log ADD COLUMN IF NOT EXISTS cust_assign_id varchar, ADD COLUMN IF NOT EXISTS intent_cust_id varchar, ADD COLUMN IF NOT EXISTS new_ca_emp_id varchar, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS assign_date timestamp, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_mdm_dlr_cust_hobby ();
ALTER TABLE t_mdm_dlr_cust_hobby ADD COLUMN IF NOT EXISTS dlr_cust_no varchar, ADD COLUMN IF NOT EXISTS hobby_code varchar, ADD COLUMN IF NOT EXISTS hobby_name varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_mdm_dlr_cust_net ();
ALTER TABLE t_mdm_dlr_cust_net ADD COLUMN IF NOT EXISTS dlr_cust_no varchar, ADD COLUMN IF NOT EXISTS net_type_code varchar, ADD COLUMN IF NOT EXISTS net_account varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_mdm_dlr_cust_addr ();
ALTER TABLE t_mdm_dlr_cust_addr ADD COLUMN IF NOT EXISTS dlr_cust_no varchar, ADD COLUMN IF NOT EXISTS addr_type_code varchar, ADD COLUMN IF NOT EXISTS addr_province varchar, ADD COLUMN IF NOT EXISTS addr_city varchar, ADD COLUMN IF NOT EXISTS addr_county varchar, ADD COLUMN IF NOT EXISTS addr_street varchar, ADD COLUMN IF NOT EXISTS addr varchar, ADD COLUMN IF NOT EXISTS addr_zip varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_mdm_dlr_cust_tel ();
ALTER TABLE t_mdm_dlr_cust_tel ADD COLUMN IF NOT EXISTS dlr_cust_no varchar, ADD COLUMN IF NOT EXISTS tel_type varchar, ADD COLUMN IF NOT EXISTS tel varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_mdm_dlr_cust_linkman ();
ALTER TABLE t_mdm_dlr_cust_linkman ADD COLUMN IF NOT EXISTS dlr_cust_no varchar, ADD COLUMN IF NOT EXISTS linkman_name varchar, ADD COLUMN IF NOT EXISTS linkman_tel varchar, ADD COLUMN IF NOT EXISTS relation_type_code varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_mdm_dlr_cust_comp ();
ALTER TABLE t_mdm_dlr_cust_comp ADD COLUMN IF NOT EXISTS dlr_cust_no varchar, ADD COLUMN IF NOT EXISTS comp_kind_code varchar, ADD COLUMN IF NOT EXISTS cust_class_code varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_mdm_dlr_cust_person ();
ALTER TABLE t_mdm_dlr_cust_person ADD COLUMN IF NOT EXISTS dlr_cust_no varchar, ADD COLUMN IF NOT EXISTS cust_class_code varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_mdm_dlr_cust_action_rule ();
ALTER TABLE t_mdm_dlr_cust_action_rule ADD COLUMN IF NOT EXISTS action_rule_id varchar, ADD COLUMN IF NOT EXISTS intent_level varchar, ADD COLUMN IF NOT EXISTS visit_days numeric, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_mdm_bu_come_order ();
ALTER TABLE t_mdm_bu_come_order ADD COLUMN IF NOT EXISTS come_id varchar, ADD COLUMN IF NOT EXISTS come_code varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS ca_emp_id varchar, ADD COLUMN IF NOT EXISTS human_qty numeric, ADD COLUMN IF NOT EXISTS cust_source varchar, ADD COLUMN IF NOT EXISTS come_time timestamp, ADD COLUMN IF NOT EXISTS leave_date timestamp, ADD COLUMN IF NOT EXISTS come_type varchar, ADD COLUMN IF NOT EXISTS come_state varchar, ADD COLUMN IF NOT EXISTS sale_action_id varchar, ADD COLUMN IF NOT EXISTS sale_clue_id varchar, ADD COLUMN IF NOT EXISTS come_purpose_id varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_mdm_bu_come_intent_car ();
ALTER TABLE t_mdm_bu_come_intent_car ADD COLUMN IF NOT EXISTS come_intent_car_id varchar, ADD COLUMN IF NOT EXISTS come_id varchar, ADD COLUMN IF NOT EXISTS intent_car_brand_code varchar, ADD COLUMN IF NOT EXISTS intent_car_brand_name varchar, ADD COLUMN IF NOT EXISTS intent_car_base_series_code varchar, ADD COLUMN IF NOT EXISTS intent_car_base_series_name varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_mdm_bu_driver_order ();
ALTER TABLE t_mdm_bu_driver_order ADD COLUMN IF NOT EXISTS driver_id varchar, ADD COLUMN IF NOT EXISTS dirver_code varchar, ADD COLUMN IF NOT EXISTS cust_intent_id varchar, ADD COLUMN IF NOT EXISTS cust_name varchar, ADD COLUMN IF NOT EXISTS cust_tel varchar, ADD COLUMN IF NOT EXISTS cust_lisence_code varchar, ADD COLUMN IF NOT EXISTS cust_lisence_type varchar, ADD COLUMN IF NOT EXISTS addr_province varchar, ADD COLUMN IF NOT EXISTS addr_city varchar, ADD COLUMN IF NOT EXISTS addr_county varchar, ADD COLUMN IF NOT EXISTS addr_street varchar, ADD COLUMN IF NOT EXISTS intent_car_type_code varchar, ADD COLUMN IF NOT EXISTS current_level varchar, ADD COLUMN IF NOT EXISTS dirver_register_date timestamp, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS dirver_type_code varchar, ADD COLUMN IF NOT EXISTS dlr_short_name varchar, ADD COLUMN IF NOT EXISTS drive_emp_code varchar, ADD COLUMN IF NOT EXISTS car_license varchar, ADD COLUMN IF NOT EXISTS gift_qty numeric, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS ca_emp_id varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_mdm_bu_driver_option ();
ALTER TABLE t_mdm_bu_driver_option ADD COLUMN IF NOT EXISTS driver_option_id varchar, ADD COLUMN IF NOT EXISTS driver_id varchar, ADD COLUMN IF NOT EXISTS option_code varchar, ADD COLUMN IF NOT EXISTS option_value varchar, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_mdm_bu_visit_appointme ();
ALTER TABLE t_mdm_bu_visit_appointme ADD COLUMN IF NOT EXISTS visit_appointme_id varchar, ADD COLUMN IF NOT EXISTS visit_result_id varchar, ADD COLUMN IF NOT EXISTS cust_intent_id varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS next_visit_date timestamp, ADD COLUMN IF NOT EXISTS next_track_content varchar, ADD COLUMN IF NOT EXISTS next_visit_mode varchar, ADD COLUMN IF NOT EXISTS action_state varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_mdm_bu_visit_result ();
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
CREATE TABLE IF NOT EXISTS t_ve_bu_inv_apply_m ();
ALTER TABLE t_ve_bu_inv_apply_m ADD COLUMN IF NOT EXISTS inv_apply_m_id varchar, ADD COLUMN IF NOT EXISTS invoice_apply_no varchar, ADD COLUMN IF NOT EXISTS invoice_apply_type varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS cust_id varchar, ADD COLUMN IF NOT EXISTS cust_type varchar, ADD COLUMN IF NOT EXISTS apply_comp_short_name varchar, ADD COLUMN IF NOT EXISTS applicant_name varchar, ADD COLUMN IF NOT EXISTS applicant_addr varchar, ADD COLUMN IF NOT EXISTS applicant_bank varchar, ADD COLUMN IF NOT EXISTS applicant_tax varchar, ADD COLUMN IF NOT EXISTS applicant_bank_account varchar, ADD COLUMN IF NOT EXISTS transport_cost numeric, ADD COLUMN IF NOT EXISTS transport_arrive_place varchar, ADD COLUMN IF NOT EXISTS transport_start_place varchar, ADD COLUMN IF NOT EXISTS inv_apply_amount numeric, ADD COLUMN IF NOT EXISTS invoice_apply_status varchar, ADD COLUMN IF NOT EXISTS print_times numeric, ADD COLUMN IF NOT EXISTS pv_send_car_no varchar, ADD COLUMN IF NOT EXISTS credit_contract_id varchar, ADD COLUMN IF NOT EXISTS dfdlc_inv_state varchar, ADD COLUMN IF NOT EXISTS red_inv_apply_type varchar, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS model_name varchar, ADD COLUMN IF NOT EXISTS inv_zip varchar, ADD COLUMN IF NOT EXISTS inv_post_date timestamp, ADD COLUMN IF NOT EXISTS host_id varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_bu_inv_apply_d ();
ALTER TABLE t_ve_bu_inv_apply_d ADD COLUMN IF NOT EXISTS inv_apply_d_id varchar, ADD COLUMN IF NOT EXISTS inv_apply_m_id varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS car_config_id varchar, ADD COLUMN IF NOT EXISTS car_color_id varchar, ADD COLUMN IF NOT EXISTS car_incolor_id varchar, ADD COLUMN IF NOT EXISTS invoice_apply_date timestamp, ADD COLUMN IF NOT EXISTS car_price numeric, ADD COLUMN IF NOT EXISTS invoice_apply_status varchar, ADD COLUMN IF NOT EXISTS vin varchar, ADD COLUMN IF NOT EXISTS invoice_amount numeric, ADD COLUMN IF NOT EXISTS invoice_no varchar, ADD COLUMN IF NOT EXISTS inv_apply_person_id varchar, ADD COLUMN IF NOT EXISTS send_car_date timestamp, ADD COLUMN IF NOT EXISTS car_id varchar, ADD COLUMN IF NOT EXISTS link_order_id varchar, ADD COLUMN IF NOT EXISTS invoice_apply_id_old varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_bu_inv_collect_m ();
ALTER TABLE t_ve_bu_inv_collect_m ADD COLUMN IF NOT EXISTS collect_invoice_m_id varchar, ADD COLUMN IF NOT EXISTS collect_bill_no varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS collect_invoice_date timestamp, ADD COLUMN IF NOT EXISTS apply_dlr_id varchar, ADD COLUMN IF NOT EXISTS collect_type varchar, ADD COLUMN IF NOT EXISTS invoicetype varchar, ADD COLUMN IF NOT EXISTS cust_type varchar, ADD COLUMN IF NOT EXISTS apply_comp_short_name varchar, ADD COLUMN IF NOT EXISTS applicant_name varchar, ADD COLUMN IF NOT EXISTS astatus varchar, ADD COLUMN IF NOT EXISTS inv_amount numeric, ADD COLUMN IF NOT EXISTS ret_amount numeric, ADD COLUMN IF NOT EXISTS tax_rate numeric, ADD COLUMN IF NOT EXISTS collect_span_begin timestamp, ADD COLUMN IF NOT EXISTS collect_span_end timestamp, ADD COLUMN IF NOT EXISTS model_name varchar, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS exporte_date timestamp, ADD COLUMN IF NOT EXISTS invoice_no varchar, ADD COLUMN IF NOT EXISTS invoice_date timestamp, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_bu_inv_collect_d ();
ALTER TABLE t_ve_bu_inv_collect_d ADD COLUMN IF NOT EXISTS collect_invoice_d_id varchar, ADD COLUMN IF NOT EXISTS collect_invoice_m_id varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS inv_apply_d_id varchar, ADD COLUMN IF NOT EXISTS car_config_id varchar, ADD COLUMN IF NOT EXISTS car_price numeric, ADD COLUMN IF NOT EXISTS qty numeric, ADD COLUMN IF NOT EXISTS total_money_all numeric, ADD COLUMN IF NOT EXISTS discount_item varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_bu_discount_order ();
ALTER TABLE t_ve_bu_discount_order ADD COLUMN IF NOT EXISTS discount_order_id varchar, ADD COLUMN IF NOT EXISTS collect_bill_no varchar, ADD COLUMN IF NOT EXISTS handle_status varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_bu_inv_log ();
ALTER TABLE t_ve_bu_inv_log ADD COLUMN IF NOT EXISTS inv_log_id varchar, ADD COLUMN IF NOT EXISTS link_order_id varchar, ADD COLUMN IF NOT EXISTS log_type varchar, ADD COLUMN IF NOT EXISTS raction varchar, ADD COLUMN IF NOT EXISTS ractioncode varchar, ADD COLUMN IF NOT EXISTS remark varchar, ADD COLUMN IF NOT EXISTS model_name varchar, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_bu_oth_inv ();
ALTER TABLE t_ve_bu_oth_inv ADD COLUMN IF NOT EXISTS inv_oth_id varchar, ADD COLUMN IF NOT EXISTS inv_oth_item_id varchar, ADD COLUMN IF NOT EXISTS inv_oth_type_id varchar, ADD COLUMN IF NOT EXISTS inv_oth_no varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS link_order_id varchar, ADD COLUMN IF NOT EXISTS begin_date timestamp, ADD COLUMN IF NOT EXISTS end_date timestamp, ADD COLUMN IF NOT EXISTS inv_oth_num numeric, ADD COLUMN IF NOT EXISTS price numeric, ADD COLUMN IF NOT EXISTS inv_oth_sum numeric, ADD COLUMN IF NOT EXISTS remark varchar, ADD COLUMN IF NOT EXISTS model_name varchar, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS inv_oth_status numeric, ADD COLUMN IF NOT EXISTS input_type varchar, ADD COLUMN IF NOT EXISTS oth_inv_collect_id varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_bu_oth_inv_collect ();
ALTER TABLE t_ve_bu_oth_inv_collect ADD COLUMN IF NOT EXISTS oth_inv_collect_id varchar, ADD COLUMN IF NOT EXISTS oth_inv_collect_no varchar, ADD COLUMN IF NOT EXISTS collect_invoice_date timestamp, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS apply_dlr_id varchar, ADD COLUMN IF NOT EXISTS inv_oth_type_id varchar, ADD COLUMN IF NOT EXISTS inv_oth_num numeric, ADD COLUMN IF NOT EXISTS inv_oth_sum numeric, ADD COLUMN IF NOT EXISTS astatus varchar, ADD COLUMN IF NOT EXISTS model_name varchar, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS invoicetype varchar, ADD COLUMN IF NOT EXISTS exporte_date timestamp, ADD COLUMN IF NOT EXISTS invoice_no varchar, ADD COLUMN IF NOT EXISTS invoice_date timestamp, ADD COLUMN IF NOT EXISTS grou_money numeric, ADD COLUMN IF NOT EXISTS group_notax_money numeric, ADD COLUMN IF NOT EXISTS group_tax numeric, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_db_ve_discount_type ();
ALTER TABLE t_ve_db_ve_discount_type ADD COLUMN IF NOT EXISTS discount_type_id varchar, ADD COLUMN IF NOT EXISTS discount_type_code varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_db_ve_discount_item ();
ALTER TABLE t_ve_db_ve_discount_item ADD COLUMN IF NOT EXISTS discount_item_id varchar, ADD COLUMN IF NOT EXISTS discount_item_code varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_db_dlr_inv_amount ();
ALTER TABLE t_ve_db_dlr_inv_amount ADD COLUMN IF NOT EXISTS inv_amount_id varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS begin_date timestamp, ADD COLUMN IF NOT EXISTS end_date timestamp, ADD COLUMN IF NOT EXISTS amount numeric, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_db_invoice_import ();
ALTER TABLE t_ve_db_invoice_import ADD COLUMN IF NOT EXISTS import_id varchar, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS invoice_no varchar, ADD COLUMN IF NOT EXISTS collect_bill_no varchar, ADD COLUMN IF NOT EXISTS invoice_date timestamp, ADD COLUMN IF NOT EXISTS grou_money numeric, ADD COLUMN IF NOT EXISTS group_notax_money numeric, ADD COLUMN IF NOT EXISTS group_tax numeric, ADD COLUMN IF NOT EXISTS collect_num numeric, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_fi_bill_info ();
ALTER TABLE t_fi_bill_info ADD COLUMN IF NOT EXISTS bill_info_id varchar, ADD COLUMN IF NOT EXISTS bill_no varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS amount numeric, ADD COLUMN IF NOT EXISTS sign_date timestamp, ADD COLUMN IF NOT EXISTS bill_open_date timestamp, ADD COLUMN IF NOT EXISTS bill_due_date timestamp, ADD COLUMN IF NOT EXISTS bill_state varchar, ADD COLUMN IF NOT EXISTS bill_open_bank varchar, ADD COLUMN IF NOT EXISTS bill_hold_bank varchar, ADD COLUMN IF NOT EXISTS bill_hold_account varchar, ADD COLUMN IF NOT EXISTS is_electro varchar, ADD COLUMN IF NOT EXISTS dlr_account_code varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_fi_bill_info_his ();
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
CREATE TABLE IF NOT EXISTS t_ve_db_entrust_credit (dlr_id varchar);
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
CREATE TABLE IF NOT EXISTS t_mdm_ve_base_series (base_series_id varchar PRIMARY KEY);
ALTER TABLE t_mdm_ve_base_series ADD COLUMN IF NOT EXISTS base_series_code varchar, ADD COLUMN IF NOT EXISTS base_car_series_cn varchar,
  ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1';

CREATE TABLE IF NOT EXISTS t_ve_db_car_stock_house (car_stock_house_id varchar PRIMARY KEY);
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

CREATE TABLE IF NOT EXISTS t_ve_db_purcash_type (purcash_type_id varchar);
ALTER TABLE t_ve_db_purcash_type ADD COLUMN IF NOT EXISTS purcash_type_code varchar, ADD COLUMN IF NOT EXISTS purcash_type_name varchar, 
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_db_purcash_type_brand (purcash_type_brand_id varchar);
ALTER TABLE t_ve_db_purcash_type_brand ADD COLUMN IF NOT EXISTS purcash_type_id varchar, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS bail_type varchar, ADD COLUMN IF NOT EXISTS buy_flag varchar, ADD COLUMN IF NOT EXISTS message_send varchar, ADD COLUMN IF NOT EXISTS cancel_day numeric, ADD COLUMN IF NOT EXISTS is_online_status varchar, ADD COLUMN IF NOT EXISTS is_batch_status varchar, 
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_db_order_type (order_type_id varchar);
ALTER TABLE t_ve_db_order_type ADD COLUMN IF NOT EXISTS order_type_code varchar, ADD COLUMN IF NOT EXISTS order_type_name varchar, 
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_db_order_type_brand (order_type_brand_id varchar);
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
CREATE TABLE IF NOT EXISTS t_ve_db_assign_num_by_org (dlr_id varchar);
ALTER TABLE t_ve_db_assign_num_by_org ADD COLUMN IF NOT EXISTS car_config_id varchar, 
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_db_order_car_config (order_car_config_id varchar);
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
CREATE TABLE IF NOT EXISTS t_ve_db_dlr_account (dlr_account_code varchar);
ALTER TABLE t_ve_db_dlr_account ADD COLUMN IF NOT EXISTS dlr_account_name varchar, ADD COLUMN IF NOT EXISTS model_name varchar, ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1';
CREATE TABLE IF NOT EXISTS t_ve_db_dlr_cash_switch (dlr_id varchar);
ALTER TABLE t_ve_db_dlr_cash_switch ADD COLUMN IF NOT EXISTS order_confirm_switch varchar, ADD COLUMN IF NOT EXISTS assign_switch varchar, ADD COLUMN IF NOT EXISTS carout_confirm_switch varchar, 
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1';
ALTER TABLE t_mdm_org_dlr ADD COLUMN IF NOT EXISTS old_dlr_id varchar;
CREATE TABLE IF NOT EXISTS ls_t_vorg_dealeraccount_r (changeid numeric);
ALTER TABLE ls_t_vorg_dealeraccount_r ADD COLUMN IF NOT EXISTS orgid varchar, ADD COLUMN IF NOT EXISTS billid varchar, ADD COLUMN IF NOT EXISTS billtype varchar, ADD COLUMN IF NOT EXISTS opertype varchar, 
  ADD COLUMN IF NOT EXISTS cash numeric, ADD COLUMN IF NOT EXISTS paytype varchar, ADD COLUMN IF NOT EXISTS note varchar, ADD COLUMN IF NOT EXISTS indate timestamp, ADD COLUMN IF NOT EXISTS austatus varchar, 
  ADD COLUMN IF NOT EXISTS cdate timestamp, ADD COLUMN IF NOT EXISTS cuserid varchar, ADD COLUMN IF NOT EXISTS cash_type_no varchar, ADD COLUMN IF NOT EXISTS status varchar, ADD COLUMN IF NOT EXISTS sc_id varchar;
-- 006 Car DDlrCar / DHostCar, Bill DPurReturnOrder / DTransferOrder / DPurchaseOrder: the configured statements' tables
CREATE TABLE IF NOT EXISTS t_mdm_dlr_car_store (car_store_id varchar);
ALTER TABLE t_mdm_dlr_car_store ADD COLUMN IF NOT EXISTS car_id varchar, ADD COLUMN IF NOT EXISTS vin varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS dlr_code varchar, ADD COLUMN IF NOT EXISTS car_stock_house_id varchar, ADD COLUMN IF NOT EXISTS car_stock_area_id varchar, ADD COLUMN IF NOT EXISTS car_stock_place_id varchar, ADD COLUMN IF NOT EXISTS move_state varchar, ADD COLUMN IF NOT EXISTS pre_move_state varchar, ADD COLUMN IF NOT EXISTS dfdlc_flag varchar, ADD COLUMN IF NOT EXISTS df_move_flag varchar, ADD COLUMN IF NOT EXISTS assign_state varchar, ADD COLUMN IF NOT EXISTS assign_order_code varchar, ADD COLUMN IF NOT EXISTS is_specital_price varchar, ADD COLUMN IF NOT EXISTS specital_price numeric, ADD COLUMN IF NOT EXISTS with_tax_cost numeric, ADD COLUMN IF NOT EXISTS dlr_limit_state varchar, ADD COLUMN IF NOT EXISTS dlr_quality_state varchar, ADD COLUMN IF NOT EXISTS invoice_code varchar, ADD COLUMN IF NOT EXISTS invoice_date timestamp, ADD COLUMN IF NOT EXISTS in_store_status varchar, ADD COLUMN IF NOT EXISTS first_pre_instock_date timestamp, ADD COLUMN IF NOT EXISTS last_pre_instock_date timestamp, ADD COLUMN IF NOT EXISTS first_in_dlrstock_date timestamp, ADD COLUMN IF NOT EXISTS last_in_dlrstock_date timestamp, ADD COLUMN IF NOT EXISTS first_out_dlrstock_date timestamp, ADD COLUMN IF NOT EXISTS last_out_dlrstock_date timestamp, ADD COLUMN IF NOT EXISTS remark varchar, ADD COLUMN IF NOT EXISTS assing_code varchar, ADD COLUMN IF NOT EXISTS assign_date timestamp, ADD COLUMN IF NOT EXISTS assing_person varchar, ADD COLUMN IF NOT EXISTS assign_flag varchar, ADD COLUMN IF NOT EXISTS out_comfirm_date timestamp, ADD COLUMN IF NOT EXISTS host_limit_state varchar, ADD COLUMN IF NOT EXISTS host_limitr_eason_id varchar, ADD COLUMN IF NOT EXISTS pdi_limit varchar,
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_mdm_dlr_car (vin varchar);
ALTER TABLE t_mdm_dlr_car ADD COLUMN IF NOT EXISTS car_id varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS car_series_code varchar, ADD COLUMN IF NOT EXISTS base_series_code varchar, ADD COLUMN IF NOT EXISTS car_type_code varchar, ADD COLUMN IF NOT EXISTS car_config_id varchar, ADD COLUMN IF NOT EXISTS car_config_code varchar, ADD COLUMN IF NOT EXISTS car_color_id varchar, ADD COLUMN IF NOT EXISTS car_incolor_id varchar, ADD COLUMN IF NOT EXISTS license_addr varchar, ADD COLUMN IF NOT EXISTS license_date timestamp, ADD COLUMN IF NOT EXISTS car_license varchar, ADD COLUMN IF NOT EXISTS car_license_no varchar, ADD COLUMN IF NOT EXISTS car_license_firstsect varchar,
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_mdm_dlr_car_sale (car_sale_id varchar);
ALTER TABLE t_mdm_dlr_car_sale ADD COLUMN IF NOT EXISTS car_id varchar, ADD COLUMN IF NOT EXISTS vin varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS owner_code varchar, ADD COLUMN IF NOT EXISTS handover_person varchar, ADD COLUMN IF NOT EXISTS handover_date timestamp, ADD COLUMN IF NOT EXISTS veh_hi_type varchar, ADD COLUMN IF NOT EXISTS veh_con_id varchar, ADD COLUMN IF NOT EXISTS license_addr varchar, ADD COLUMN IF NOT EXISTS license_date timestamp, ADD COLUMN IF NOT EXISTS car_license varchar, ADD COLUMN IF NOT EXISTS car_license_no varchar, ADD COLUMN IF NOT EXISTS car_license_firstsect varchar,
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_bu_pur_order (pur_order_id varchar);
ALTER TABLE t_ve_bu_pur_order ADD COLUMN IF NOT EXISTS pur_order_code varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS pur_status varchar, ADD COLUMN IF NOT EXISTS end_cause varchar,
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_bu_pur_order_d (pur_order_d_id varchar);
ALTER TABLE t_ve_bu_pur_order_d ADD COLUMN IF NOT EXISTS pur_order_id varchar, ADD COLUMN IF NOT EXISTS pur_order_d_code varchar, ADD COLUMN IF NOT EXISTS vin varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS pur_status varchar, ADD COLUMN IF NOT EXISTS wl_status varchar, ADD COLUMN IF NOT EXISTS cash_type_id varchar, ADD COLUMN IF NOT EXISTS end_cause varchar,
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_bu_stock_change (change_address_id varchar);
ALTER TABLE t_ve_bu_stock_change ADD COLUMN IF NOT EXISTS change_address_code varchar, ADD COLUMN IF NOT EXISTS purchase_order_d_id varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS apply_date timestamp, ADD COLUMN IF NOT EXISTS old_receive_house varchar, ADD COLUMN IF NOT EXISTS new_receive_house varchar, ADD COLUMN IF NOT EXISTS change_status varchar, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS vin varchar,
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_bu_pur_order_in (pur_order_in_id varchar);
ALTER TABLE t_ve_bu_pur_order_in ADD COLUMN IF NOT EXISTS vin varchar, ADD COLUMN IF NOT EXISTS in_status varchar, ADD COLUMN IF NOT EXISTS build_status varchar,
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_db_car_stock_place (car_stock_place_id varchar);
ALTER TABLE t_ve_db_car_stock_place ADD COLUMN IF NOT EXISTS car_stock_place_code varchar, ADD COLUMN IF NOT EXISTS car_stock_place_name varchar, ADD COLUMN IF NOT EXISTS car_stock_area_id varchar,
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_bu_pur_return_order (pur_return_id varchar);
ALTER TABLE t_ve_bu_pur_return_order ADD COLUMN IF NOT EXISTS pur_return_code varchar, ADD COLUMN IF NOT EXISTS dlr_id varchar, ADD COLUMN IF NOT EXISTS return_status varchar,
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_bu_pur_return_order_d (pur_return_d_id varchar);
ALTER TABLE t_ve_bu_pur_return_order_d ADD COLUMN IF NOT EXISTS pur_return_id varchar, ADD COLUMN IF NOT EXISTS car_id varchar, ADD COLUMN IF NOT EXISTS vin varchar, ADD COLUMN IF NOT EXISTS return_status varchar, ADD COLUMN IF NOT EXISTS return_amount numeric, ADD COLUMN IF NOT EXISTS invoice_no varchar, ADD COLUMN IF NOT EXISTS invoice_handle_method varchar, ADD COLUMN IF NOT EXISTS is_deduct varchar,
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_bu_sale_return_order (sale_order_retrun_id varchar);
ALTER TABLE t_ve_bu_sale_return_order ADD COLUMN IF NOT EXISTS sale_order_return_code varchar, ADD COLUMN IF NOT EXISTS sale_order_d_id varchar, ADD COLUMN IF NOT EXISTS vin varchar, ADD COLUMN IF NOT EXISTS buy_cust_id varchar, ADD COLUMN IF NOT EXISTS return_state varchar, ADD COLUMN IF NOT EXISTS apply_date timestamp, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS car_config_id varchar, ADD COLUMN IF NOT EXISTS car_color_id varchar, ADD COLUMN IF NOT EXISTS car_incolor_id varchar, ADD COLUMN IF NOT EXISTS returned_total numeric, ADD COLUMN IF NOT EXISTS order_dlr_id varchar, ADD COLUMN IF NOT EXISTS delivery_dlr_id varchar,
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_bu_transfer_order (transfer_order_id varchar);
ALTER TABLE t_ve_bu_transfer_order ADD COLUMN IF NOT EXISTS transfer_order_code varchar, ADD COLUMN IF NOT EXISTS transfer_in_dlr_id varchar, ADD COLUMN IF NOT EXISTS transfer_out_dlr_id varchar, ADD COLUMN IF NOT EXISTS status varchar, ADD COLUMN IF NOT EXISTS apply_date timestamp,
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;
CREATE TABLE IF NOT EXISTS t_ve_bu_transfer_order_d (transfer_order_d_id varchar);
ALTER TABLE t_ve_bu_transfer_order_d ADD COLUMN IF NOT EXISTS transfer_order_id varchar, ADD COLUMN IF NOT EXISTS vin varchar, ADD COLUMN IF NOT EXISTS sale_order_id varchar, ADD COLUMN IF NOT EXISTS transfer_price numeric, ADD COLUMN IF NOT EXISTS car_brand_code varchar, ADD COLUMN IF NOT EXISTS car_config_id varchar, ADD COLUMN IF NOT EXISTS car_color_id varchar, ADD COLUMN IF NOT EXISTS car_incolor_id varchar,
  ADD COLUMN IF NOT EXISTS is_enable varchar DEFAULT '1', ADD COLUMN IF NOT EXISTS creator varchar, ADD COLUMN IF NOT EXISTS created_date timestamp DEFAULT localtimestamp(0),
  ADD COLUMN IF NOT EXISTS modifier varchar, ADD COLUMN IF NOT EXISTS last_updated_date timestamp DEFAULT localtimestamp(0), ADD COLUMN IF NOT EXISTS update_control_id varchar;

-- Bank services (005 BankService: DataAccess.GetBankAccount, CmbXml, UpdateBillDetail): the finance lookups that hold the bank accounts
-- (LOOKUP_TYPE_CODE 'ICBC', 'ICBCBILL', 'CMB'; codes ACCOUNT_NO..., CIS, BANKCODE, ID) and the CMB front end's address
CREATE TABLE t_fi_lookup_value (lookup_type_code varchar, lookup_value_code varchar, lookup_value_name varchar, attribute1 varchar, attribute2 varchar, attribute3 varchar,
  is_enable varchar DEFAULT '1', creator varchar, created_date timestamp DEFAULT localtimestamp(0), modifier varchar, last_updated_date timestamp DEFAULT localtimestamp(0), update_control_id varchar);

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

-- Selection dialogs: employees by system position (DSaleOrder.QueryEMPByPosition) and their dealers; a customer's prepayment account with its sub-accounts (DDLRCustAccount)
CREATE VIEW v_cyvatra_dlr_org_ve AS SELECT dlr_id, dlr_code, dlr_short_name, dlr_full_name, parent_dlr_id FROM t_mdm_org_dlr;
CREATE TABLE t_fi_bu_collect_account (account_id varchar PRIMARY KEY, account_code varchar, account_type varchar, account_name varchar, account_balance numeric, dlr_id varchar, freeze_bail numeric, is_enable varchar DEFAULT '1', created_date timestamp DEFAULT localtimestamp(0), update_control_id varchar);
CREATE TABLE t_fi_bu_collect_cust (cust_account_id varchar PRIMARY KEY, cust_id varchar, cust_name varchar, cust_class varchar, account_id varchar, dlr_id varchar, is_enable varchar DEFAULT '1', created_date timestamp DEFAULT localtimestamp(0), update_control_id varchar);
CREATE TABLE t_fi_bu_collect_balance (balance_id varchar PRIMARY KEY, account_id varchar, business_type varchar, account_balance numeric, dlr_id varchar, is_enable varchar DEFAULT '1', created_date timestamp DEFAULT localtimestamp(0), creator varchar, last_updated_date timestamp DEFAULT localtimestamp(0), modifier varchar, sdp_user_id varchar, sdp_org_id varchar, update_control_id varchar);
