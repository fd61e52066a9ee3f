namespace MinoVel.Properties {
    
    
    internal partial class Resources {

        internal static string Language_Name_en_ie {
            get {
                return ResourceManager.GetString("Language_Name_en_ie", resourceCulture);
            }
        }
        

        internal static string Language_Name_en_jm {
            get {
                return ResourceManager.GetString("Language_Name_en_jm", resourceCulture);
            }
        }
        

        internal static string Language_Name_en_nz {
            get {
                return ResourceManager.GetString("Language_Name_en_nz", resourceCulture);
            }
        }
        

        internal static string Language_Name_en_ph {
            get {
                return ResourceManager.GetString("Language_Name_en_ph", resourceCulture);
            }
        }
        

        internal static string Language_Name_en_tt {
            get {
                return ResourceManager.GetString("Language_Name_en_tt", resourceCulture);
            }
        }
        

        internal static string Language_Name_en_us {
            get {
                return ResourceManager.GetString("Language_Name_en_us", resourceCulture);
            }
        }
        

        internal static string Language_Name_en_za {
            get {
                return ResourceManager.GetString("Language_Name_en_za", resourceCulture);
            }
        }
        

        internal static string Language_Name_en_zw {
            get {
                return ResourceManager.GetString("Language_Name_en_zw", resourceCulture);
            }
        }
        

        internal static string Language_Name_eo {
            get {
                return ResourceManager.GetString("Language_Name_eo", resourceCulture);
            }
        }
        

        internal static string Language_Name_es {
            get {
                return ResourceManager.GetString("Language_Name_es", resourceCulture);
            }
        }
        

        internal static string Language_Name_es_ar {
            get {
                return ResourceManager.GetString("Language_Name_es_ar", resourceCulture);
            }
        }
        

        internal static string Language_Name_es_bo {
            get {
                return ResourceManager.GetString("Language_Name_es_bo", resourceCulture);
            }
        }
        

        internal static string Language_Name_es_cl {
            get {
                return ResourceManager.GetString("Language_Name_es_cl", resourceCulture);
            }
        }
        

        internal static string Language_Name_es_co {
            get {
                return ResourceManager.GetString("Language_Name_es_co", resourceCulture);
            }
        }
        

        internal static string Language_Name_es_cr {
            get {
                return ResourceManager.GetString("Language_Name_es_cr", resourceCulture);
            }
        }
        

        internal static string Language_Name_es_do {
            get {
                return ResourceManager.GetString("Language_Name_es_do", resourceCulture);
            }
        }
        

        internal static string Language_Name_es_ec {
            get {
                return ResourceManager.GetString("Language_Name_es_ec", resourceCulture);
            }
        }
        

        internal static string Language_Name_es_es {
            get {
                return ResourceManager.GetString("Language_Name_es_es", resourceCulture);
            }
        }
        

        internal static string Language_Name_es_gt {
            get {
                return ResourceManager.GetString("Language_Name_es_gt", resourceCulture);
            }
        }
        

        internal static string Language_Name_es_hn {
            get {
                return ResourceManager.GetString("Language_Name_es_hn", resourceCulture);
            }
        }
        

        internal static string Language_Name_es_mx {
            get {
                return ResourceManager.GetString("Language_Name_es_mx", resourceCulture);
            }
        }
        

        internal static string Language_Name_es_ni {
            get {
                return ResourceManager.GetString("Language_Name_es_ni", resourceCulture);
            }
        }
        

        internal static string Language_Name_es_pa {
            get {
                return ResourceManager.GetString("Language_Name_es_pa", resourceCulture);
            }
        }
        

        internal static string Language_Name_es_pe {
            get {
                return ResourceManager.GetString("Language_Name_es_pe", resourceCulture);
            }
        }
        

        internal static string Language_Name_es_pr {
            get {
                return ResourceManager.GetString("Language_Name_es_pr", resourceCulture);
            }
        }
        

        internal static string Language_Name_es_py {
            get {
                return ResourceManager.GetString("Language_Name_es_py", resourceCulture);
            }
        }
        

        internal static string Language_Name_es_sv {
            get {
                return ResourceManager.GetString("Language_Name_es_sv", resourceCulture);
            }
        }
        

        internal static string Language_Name_es_uy {
            get {
                return ResourceManager.GetString("Language_Name_es_uy", resourceCulture);
            }
        }
        

        internal static string Language_Name_es_ve {
            get {
                return ResourceManager.GetString("Language_Name_es_ve", resourceCulture);
            }
        }
        

        internal static string Language_Name_et {
            get {
                return ResourceManager.GetString("Language_Name_et", resourceCulture);
            }
        }
        

        internal static string Language_Name_eu {
            get {
                return ResourceManager.GetString("Language_Name_eu", resourceCulture);
            }
        }
        

        internal static string Language_Name_fa {
            get {
                return ResourceManager.GetString("Language_Name_fa", resourceCulture);
            }
        }
        

        internal static string Language_Name_fi {
            get {
                return ResourceManager.GetString("Language_Name_fi", resourceCulture);
            }
        }
        

        internal static string Language_Name_fo {
            get {
                return ResourceManager.GetString("Language_Name_fo", resourceCulture);
            }
        }
        

        internal static string Language_Name_fr {
            get {
                return ResourceManager.GetString("Language_Name_fr", resourceCulture);
            }
        }
        

        internal static string Language_Name_fr_be {
            get {
                return ResourceManager.GetString("Language_Name_fr_be", resourceCulture);
            }
        }
        

        internal static string Language_Name_fr_ca {
            get {
                return ResourceManager.GetString("Language_Name_fr_ca", resourceCulture);
            }
        }
        

        internal static string Language_Name_fr_cd {
            get {
                return ResourceManager.GetString("Language_Name_fr_cd", resourceCulture);
            }
        }
        

        internal static string Language_Name_fr_ch {
            get {
                return ResourceManager.GetString("Language_Name_fr_ch", resourceCulture);
            }
        }
        

        internal static string Language_Name_fr_ci {
            get {
                return ResourceManager.GetString("Language_Name_fr_ci", resourceCulture);
            }
        }
        

        internal static string Language_Name_fr_cm {
            get {
                return ResourceManager.GetString("Language_Name_fr_cm", resourceCulture);
            }
        }
        

        internal static string Language_Name_fr_fr {
            get {
                return ResourceManager.GetString("Language_Name_fr_fr", resourceCulture);
            }
        }
        

        internal static string Language_Name_fr_ht {
            get {
                return ResourceManager.GetString("Language_Name_fr_ht", resourceCulture);
            }
        }
        

        internal static string Language_Name_fr_lu {
            get {
                return ResourceManager.GetString("Language_Name_fr_lu", resourceCulture);
            }
        }
        

        internal static string Language_Name_fr_ma {
            get {
                return ResourceManager.GetString("Language_Name_fr_ma", resourceCulture);
            }
        }
        

        internal static string Language_Name_fr_mc {
            get {
                return ResourceManager.GetString("Language_Name_fr_mc", resourceCulture);
            }
        }
        

        internal static string Language_Name_fr_ml {
            get {
                return ResourceManager.GetString("Language_Name_fr_ml", resourceCulture);
            }
        }
        

        internal static string Language_Name_fr_re {
            get {
                return ResourceManager.GetString("Language_Name_fr_re", resourceCulture);
            }
        }
        

        internal static string Language_Name_fr_sn {
            get {
                return ResourceManager.GetString("Language_Name_fr_sn", resourceCulture);
            }
        }
        

        internal static string Language_Name_fr_wi {
            get {
                return ResourceManager.GetString("Language_Name_fr_wi", resourceCulture);
            }
        }
        

        internal static string Language_Name_ful {
            get {
                return ResourceManager.GetString("Language_Name_ful", resourceCulture);
            }
        }
        

        internal static string Language_Name_fy_nl {
            get {
                return ResourceManager.GetString("Language_Name_fy_nl", resourceCulture);
            }
        }
        

        internal static string Language_Name_ga {
            get {
                return ResourceManager.GetString("Language_Name_ga", resourceCulture);
            }
        }
        

        internal static string Language_Name_gd {
            get {
                return ResourceManager.GetString("Language_Name_gd", resourceCulture);
            }
        }
        

        internal static string Language_Name_gl {
            get {
                return ResourceManager.GetString("Language_Name_gl", resourceCulture);
            }
        }
        

        internal static string Language_Name_grn {
            get {
                return ResourceManager.GetString("Language_Name_grn", resourceCulture);
            }
        }
        

        internal static string Language_Name_gu {
            get {
                return ResourceManager.GetString("Language_Name_gu", resourceCulture);
            }
        }
        

        internal static string Language_Name_hau {
            get {
                return ResourceManager.GetString("Language_Name_hau", resourceCulture);
            }
        }
        

        internal static string Language_Name_haw {
            get {
                return ResourceManager.GetString("Language_Name_haw", resourceCulture);
            }
        }
        

        internal static string Language_Name_he {
            get {
                return ResourceManager.GetString("Language_Name_he", resourceCulture);
            }
        }
        

        internal static string Language_Name_hi {
            get {
                return ResourceManager.GetString("Language_Name_hi", resourceCulture);
            }
        }
        

        internal static string Language_Name_hr {
            get {
                return ResourceManager.GetString("Language_Name_hr", resourceCulture);
            }
        }
        

        internal static string Language_Name_hr_ba {
            get {
                return ResourceManager.GetString("Language_Name_hr_ba", resourceCulture);
            }
        }
        

        internal static string Language_Name_hr_hr {
            get {
                return ResourceManager.GetString("Language_Name_hr_hr", resourceCulture);
            }
        }
        

        internal static string Language_Name_ht {
            get {
                return ResourceManager.GetString("Language_Name_ht", resourceCulture);
            }
        }
        

        internal static string Language_Name_hu {
            get {
                return ResourceManager.GetString("Language_Name_hu", resourceCulture);
            }
        }
        

        internal static string Language_Name_hy {
            get {
                return ResourceManager.GetString("Language_Name_hy", resourceCulture);
            }
        }
        

        internal static string Language_Name_ibb {
            get {
                return ResourceManager.GetString("Language_Name_ibb", resourceCulture);
            }
        }
        

        internal static string Language_Name_ibo {
            get {
                return ResourceManager.GetString("Language_Name_ibo", resourceCulture);
            }
        }
        

        internal static string Language_Name_id {
            get {
                return ResourceManager.GetString("Language_Name_id", resourceCulture);
            }
        }
        

        internal static string Language_Name_iii {
            get {
                return ResourceManager.GetString("Language_Name_iii", resourceCulture);
            }
        }
        

        internal static string Language_Name_iku {
            get {
                return ResourceManager.GetString("Language_Name_iku", resourceCulture);
            }
        }
        

        internal static string Language_Name_is {
            get {
                return ResourceManager.GetString("Language_Name_is", resourceCulture);
            }
        }
        

        internal static string Language_Name_it {
            get {
                return ResourceManager.GetString("Language_Name_it", resourceCulture);
            }
        }
        

        internal static string Language_Name_it_ch {
            get {
                return ResourceManager.GetString("Language_Name_it_ch", resourceCulture);
            }
        }
        

        internal static string Language_Name_it_it {
            get {
                return ResourceManager.GetString("Language_Name_it_it", resourceCulture);
            }
        }
        

        internal static string Language_Name_ja {
            get {
                return ResourceManager.GetString("Language_Name_ja", resourceCulture);
            }
        }
        

        internal static string Language_Name_ka {
            get {
                return ResourceManager.GetString("Language_Name_ka", resourceCulture);
            }
        }
        

        internal static string Language_Name_kas {
            get {
                return ResourceManager.GetString("Language_Name_kas", resourceCulture);
            }
        }
        

        internal static string Language_Name_kas_dev {
            get {
                return ResourceManager.GetString("Language_Name_kas_dev", resourceCulture);
            }
        }
        

        internal static string Language_Name_kau {
            get {
                return ResourceManager.GetString("Language_Name_kau", resourceCulture);
            }
        }
        

        internal static string Language_Name_kk {
            get {
                return ResourceManager.GetString("Language_Name_kk", resourceCulture);
            }
        }
        

        internal static string Language_Name_km {
            get {
                return ResourceManager.GetString("Language_Name_km", resourceCulture);
            }
        }
        

        internal static string Language_Name_kn {
            get {
                return ResourceManager.GetString("Language_Name_kn", resourceCulture);
            }
        }
        

        internal static string Language_Name_ko {
            get {
                return ResourceManager.GetString("Language_Name_ko", resourceCulture);
            }
        }
        

        internal static string Language_Name_kok {
            get {
                return ResourceManager.GetString("Language_Name_kok", resourceCulture);
            }
        }
        

        internal static string Language_Name_ky {
            get {
                return ResourceManager.GetString("Language_Name_ky", resourceCulture);
            }
        }
        

        internal static string Language_Name_la {
            get {
                return ResourceManager.GetString("Language_Name_la", resourceCulture);
            }
        }
        

        internal static string Language_Name_lb {
            get {
                return ResourceManager.GetString("Language_Name_lb", resourceCulture);
            }
        }
        

        internal static string Language_Name_lo {
            get {
                return ResourceManager.GetString("Language_Name_lo", resourceCulture);
            }
        }
        

        internal static string Language_Name_lt {
            get {
                return ResourceManager.GetString("Language_Name_lt", resourceCulture);
            }
        }
        

        internal static string Language_Name_lv {
            get {
                return ResourceManager.GetString("Language_Name_lv", resourceCulture);
            }
        }
        

        internal static string Language_Name_mk {
            get {
                return ResourceManager.GetString("Language_Name_mk", resourceCulture);
            }
        }
        

        internal static string Language_Name_ml {
            get {
                return ResourceManager.GetString("Language_Name_ml", resourceCulture);
            }
        }
        

        internal static string Language_Name_mn {
            get {
                return ResourceManager.GetString("Language_Name_mn", resourceCulture);
            }
        }
        

        internal static string Language_Name_mni {
            get {
                return ResourceManager.GetString("Language_Name_mni", resourceCulture);
            }
        }
        

        internal static string Language_Name_mr {
            get {
                return ResourceManager.GetString("Language_Name_mr", resourceCulture);
            }
        }
        

        internal static string Language_Name_mri {
            get {
                return ResourceManager.GetString("Language_Name_mri", resourceCulture);
            }
        }
        

        internal static string Language_Name_ms {
            get {
                return ResourceManager.GetString("Language_Name_ms", resourceCulture);
            }
        }
        

        internal static string Language_Name_ms_bn {
            get {
                return ResourceManager.GetString("Language_Name_ms_bn", resourceCulture);
            }
        }
        

        internal static string Language_Name_ms_my {
            get {
                return ResourceManager.GetString("Language_Name_ms_my", resourceCulture);
            }
        }
        

        internal static string Language_Name_mt {
            get {
                return ResourceManager.GetString("Language_Name_mt", resourceCulture);
            }
        }
        

        internal static string Language_Name_my {
            get {
                return ResourceManager.GetString("Language_Name_my", resourceCulture);
            }
        }
        

        internal static string Language_Name_nb_no {
            get {
                return ResourceManager.GetString("Language_Name_nb_no", resourceCulture);
            }
        }
        

        internal static string Language_Name_ne {
            get {
                return ResourceManager.GetString("Language_Name_ne", resourceCulture);
            }
        }
        

        internal static string Language_Name_nl {
            get {
                return ResourceManager.GetString("Language_Name_nl", resourceCulture);
            }
        }
        

        internal static string Language_Name_nl_be {
            get {
                return ResourceManager.GetString("Language_Name_nl_be", resourceCulture);
            }
        }
        

        internal static string Language_Name_nl_nl {
            get {
                return ResourceManager.GetString("Language_Name_nl_nl", resourceCulture);
            }
        }
        

        internal static string Language_Name_nn_no {
            get {
                return ResourceManager.GetString("Language_Name_nn_no", resourceCulture);
            }
        }
        

        internal static string Language_Name_no {
            get {
                return ResourceManager.GetString("Language_Name_no", resourceCulture);
            }
        }
        

        internal static string Language_Name_nso {
            get {
                return ResourceManager.GetString("Language_Name_nso", resourceCulture);
            }
        }
        

        internal static string Language_Name_oc {
            get {
                return ResourceManager.GetString("Language_Name_oc", resourceCulture);
            }
        }
        

        internal static string Language_Name_or {
            get {
                return ResourceManager.GetString("Language_Name_or", resourceCulture);
            }
        }
        

        internal static string Language_Name_orm {
            get {
                return ResourceManager.GetString("Language_Name_orm", resourceCulture);
            }
        }
        

        internal static string Language_Name_pa {
            get {
                return ResourceManager.GetString("Language_Name_pa", resourceCulture);
            }
        }
        

        internal static string Language_Name_pl {
            get {
                return ResourceManager.GetString("Language_Name_pl", resourceCulture);
            }
        }
        

        internal static string Language_Name_ps {
            get {
                return ResourceManager.GetString("Language_Name_ps", resourceCulture);
            }
        }
        

        internal static string Language_Name_pt {
            get {
                return ResourceManager.GetString("Language_Name_pt", resourceCulture);
            }
        }
        

        internal static string Language_Name_pt_br {
            get {
                return ResourceManager.GetString("Language_Name_pt_br", resourceCulture);
            }
        }
        

        internal static string Language_Name_pt_pt {
            get {
                return ResourceManager.GetString("Language_Name_pt_pt", resourceCulture);
            }
        }
        

        internal static string Language_Name_quz_bo {
            get {
                return ResourceManager.GetString("Language_Name_quz_bo", resourceCulture);
            }
        }
        

        internal static string Language_Name_quz_ec {
            get {
                return ResourceManager.GetString("Language_Name_quz_ec", resourceCulture);
            }
        }
        

        internal static string Language_Name_quz_pe {
            get {
                return ResourceManager.GetString("Language_Name_quz_pe", resourceCulture);
            }
        }
        

        internal static string Language_Name_ro {
            get {
                return ResourceManager.GetString("Language_Name_ro", resourceCulture);
            }
        }
        

        internal static string Language_Name_ro_mo {
            get {
                return ResourceManager.GetString("Language_Name_ro_mo", resourceCulture);
            }
        }
        

        internal static string Language_Name_roh {
            get {
                return ResourceManager.GetString("Language_Name_roh", resourceCulture);
            }
        }
        

        internal static string Language_Name_ru {
            get {
                return ResourceManager.GetString("Language_Name_ru", resourceCulture);
            }
        }
        

        internal static string Language_Name_ru_mo {
            get {
                return ResourceManager.GetString("Language_Name_ru_mo", resourceCulture);
            }
        }
        

        internal static string Language_Name_sa {
            get {
                return ResourceManager.GetString("Language_Name_sa", resourceCulture);
            }
        }
        

        internal static string Language_Name_sd_arab_pk {
            get {
                return ResourceManager.GetString("Language_Name_sd_arab_pk", resourceCulture);
            }
        }
        

        internal static string Language_Name_si {
            get {
                return ResourceManager.GetString("Language_Name_si", resourceCulture);
            }
        }
        

        internal static string Language_Name_sk {
            get {
                return ResourceManager.GetString("Language_Name_sk", resourceCulture);
            }
        }
        

        internal static string Language_Name_sl {
            get {
                return ResourceManager.GetString("Language_Name_sl", resourceCulture);
            }
        }
        

        internal static string Language_Name_smi {
            get {
                return ResourceManager.GetString("Language_Name_smi", resourceCulture);
            }
        }
        

        internal static string Language_Name_snd {
            get {
                return ResourceManager.GetString("Language_Name_snd", resourceCulture);
            }
        }
        

        internal static string Language_Name_so {
            get {
                return ResourceManager.GetString("Language_Name_so", resourceCulture);
            }
        }
        

        internal static string Language_Name_sot {
            get {
                return ResourceManager.GetString("Language_Name_sot", resourceCulture);
            }
        }
        

        internal static string Language_Name_sq {
            get {
                return ResourceManager.GetString("Language_Name_sq", resourceCulture);
            }
        }
        

        internal static string Language_Name_sr {
            get {
                return ResourceManager.GetString("Language_Name_sr", resourceCulture);
            }
        }
        

        internal static string Language_Name_sr_cyrl_ba {
            get {
                return ResourceManager.GetString("Language_Name_sr_cyrl_ba", resourceCulture);
            }
        }
        

        internal static string Language_Name_sr_cyrl_cs {
            get {
                return ResourceManager.GetString("Language_Name_sr_cyrl_cs", resourceCulture);
            }
        }
        

        internal static string Language_Name_sr_latn_ba {
            get {
                return ResourceManager.GetString("Language_Name_sr_latn_ba", resourceCulture);
            }
        }
        

        internal static string Language_Name_sr_latn_cs {
            get {
                return ResourceManager.GetString("Language_Name_sr_latn_cs", resourceCulture);
            }
        }
        

        internal static string Language_Name_sv {
            get {
                return ResourceManager.GetString("Language_Name_sv", resourceCulture);
            }
        }
        

        internal static string Language_Name_sv_fi {
            get {
                return ResourceManager.GetString("Language_Name_sv_fi", resourceCulture);
            }
        }
        

        internal static string Language_Name_sv_se {
            get {
                return ResourceManager.GetString("Language_Name_sv_se", resourceCulture);
            }
        }
        

        internal static string Language_Name_sw {
            get {
                return ResourceManager.GetString("Language_Name_sw", resourceCulture);
            }
        }
        

        internal static string Language_Name_syr {
            get {
                return ResourceManager.GetString("Language_Name_syr", resourceCulture);
            }
        }
        

        internal static string Language_Name_ta {
            get {
                return ResourceManager.GetString("Language_Name_ta", resourceCulture);
            }
        }
        

        internal static string Language_Name_te {
            get {
                return ResourceManager.GetString("Language_Name_te", resourceCulture);
            }
        }
        

        internal static string Language_Name_tg {
            get {
                return ResourceManager.GetString("Language_Name_tg", resourceCulture);
            }
        }
        

        internal static string Language_Name_th {
            get {
                return ResourceManager.GetString("Language_Name_th", resourceCulture);
            }
        }
        

        internal static string Language_Name_ti_er {
            get {
                return ResourceManager.GetString("Language_Name_ti_er", resourceCulture);
            }
        }
        

        internal static string Language_Name_ti_et {
            get {
                return ResourceManager.GetString("Language_Name_ti_et", resourceCulture);
            }
        }
        

        internal static string Language_Name_tk {
            get {
                return ResourceManager.GetString("Language_Name_tk", resourceCulture);
            }
        }
        

        internal static string Language_Name_tl {
            get {
                return ResourceManager.GetString("Language_Name_tl", resourceCulture);
            }
        }
        

        internal static string Language_Name_tr {
            get {
                return ResourceManager.GetString("Language_Name_tr", resourceCulture);
            }
        }
        

        internal static string Language_Name_tsn {
            get {
                return ResourceManager.GetString("Language_Name_tsn", resourceCulture);
            }
        }
        

        internal static string Language_Name_tso {
            get {
                return ResourceManager.GetString("Language_Name_tso", resourceCulture);
            }
        }
        

        internal static string Language_Name_tt {
            get {
                return ResourceManager.GetString("Language_Name_tt", resourceCulture);
            }
        }
        

        internal static string Language_Name_tzm_latn_dz {
            get {
                return ResourceManager.GetString("Language_Name_tzm_latn_dz", resourceCulture);
            }
        }
        

        internal static string Language_Name_tzm_tfng_ma {
            get {
                return ResourceManager.GetString("Language_Name_tzm_tfng_ma", resourceCulture);
            }
        }
        

        internal static string Language_Name_udm {
            get {
                return ResourceManager.GetString("Language_Name_udm", resourceCulture);
            }
        }
        

        internal static string Language_Name_uk {
            get {
                return ResourceManager.GetString("Language_Name_uk", resourceCulture);
            }
        }
        

        internal static string Language_Name_ur {
            get {
                return ResourceManager.GetString("Language_Name_ur", resourceCulture);
            }
        }
        

        internal static string Language_Name_uz {
            get {
                return ResourceManager.GetString("Language_Name_uz", resourceCulture);
            }
        }
        

        internal static string Language_Name_uz_cyrl_uz {
            get {
                return ResourceManager.GetString("Language_Name_uz_cyrl_uz", resourceCulture);
            }
        }
        

        internal static string Language_Name_uz_latn_uz {
            get {
                return ResourceManager.GetString("Language_Name_uz_latn_uz", resourceCulture);
            }
        }
        

        internal static string Language_Name_ven {
            get {
                return ResourceManager.GetString("Language_Name_ven", resourceCulture);
            }
        }
        

        internal static string Language_Name_vi {
            get {
                return ResourceManager.GetString("Language_Name_vi", resourceCulture);
            }
        }
        

        internal static string Language_Name_wen {
            get {
                return ResourceManager.GetString("Language_Name_wen", resourceCulture);
            }
        }
        

        internal static string Language_Name_xh {
            get {
                return ResourceManager.GetString("Language_Name_xh", resourceCulture);
            }
        }
        

        internal static string Language_Name_yi {
            get {
                return ResourceManager.GetString("Language_Name_yi", resourceCulture);
            }
        }
        

        internal static string Language_Name_yor {
            get {
                return ResourceManager.GetString("Language_Name_yor", resourceCulture);
            }
        }
        

        internal static string Language_Name_zh_chs {
            get {
                return ResourceManager.GetString("Language_Name_zh_chs", resourceCulture);
            }
        }
        

        internal static string Language_Name_zh_cht {
            get {
                return ResourceManager.GetString("Language_Name_zh_cht", resourceCulture);
            }
        }
        

        internal static string Language_Name_zh_cn {
            get {
                return ResourceManager.GetString("Language_Name_zh_cn", resourceCulture);
            }
        }
        

        internal static string Language_Name_zh_hk {
            get {
                return ResourceManager.GetString("Language_Name_zh_hk", resourceCulture);
            }
        }
        

        internal static string Language_Name_zh_mo {
            get {
                return ResourceManager.GetString("Language_Name_zh_mo", resourceCulture);
            }
        }
        

        internal static string Language_Name_zh_sg {
            get {
                return ResourceManager.GetString("Language_Name_zh_sg", resourceCulture);
            }
        }
        

        internal static string Language_Name_zh_tw {
            get {
                return ResourceManager.GetString("Language_Name_zh_tw", resourceCulture);
            }
        }
        

        internal static string Language_Name_zul {
            get {
                return ResourceManager.GetString("Language_Name_zul", resourceCulture);
            }
        }
        

        internal static string LanguageSelDlg_Message {
            get {
                return ResourceManager.GetString("LanguageSelDlg_Message", resourceCulture);
            }
        }
        

        internal static string LanguageSelDlg_Title {
            get {
                return ResourceManager.GetString("LanguageSelDlg_Title", resourceCulture);
            }
        }
        

        internal static string LanguageSelector_Cancel_Text {
            get {
                return ResourceManager.GetString("LanguageSelector_Cancel_Text", resourceCulture);
            }
        }
        

        internal static string LanguageSelector_ClearSelection_Text {
            get {
                return ResourceManager.GetString("LanguageSelector_ClearSelection_Text", resourceCulture);
            }
        }
        

        internal static string LanguageSelector_Filter_Label_Text {
            get {
                return ResourceManager.GetString("LanguageSelector_Filter_Label_Text", resourceCulture);
            }
        }
        

        internal static string LanguageSelector_Language_None {
            get {
                return ResourceManager.GetString("LanguageSelector_Language_None", resourceCulture);
            }
        }
        

        internal static string LanguageSelector_OK_Text {
            get {
                return ResourceManager.GetString("LanguageSelector_OK_Text", resourceCulture);
            }
        }
        

        internal static string LanguageSelector_SelectedLanguages_Label {
            get {
                return ResourceManager.GetString("LanguageSelector_SelectedLanguages_Label", resourceCulture);
            }
        }
        

        internal static string License_Full {
            get {
                return ResourceManager.GetString("License_Full", resourceCulture);
            }
        }
        

        internal static string LicenseCheck_Button_Cancel {
            get {
                return ResourceManager.GetString("LicenseCheck_Button_Cancel", resourceCulture);
            }
        }
        

        internal static string LicenseCheck_Button_Retry {
            get {
                return ResourceManager.GetString("LicenseCheck_Button_Retry", resourceCulture);
            }
        }
        

        internal static string LicenseCheck_Error_InvalidTrialCode {
            get {
                return ResourceManager.GetString("LicenseCheck_Error_InvalidTrialCode", resourceCulture);
            }
        }
        

        internal static string LicenseCheck_Error_ReactivationFail {
            get {
                return ResourceManager.GetString("LicenseCheck_Error_ReactivationFail", resourceCulture);
            }
        }
        

        internal static string LicenseCheck_Status_CheckingLicense {
            get {
                return ResourceManager.GetString("LicenseCheck_Status_CheckingLicense", resourceCulture);
            }
        }
        

        internal static string LicenseCheck_Status_CheckingTrial {
            get {
                return ResourceManager.GetString("LicenseCheck_Status_CheckingTrial", resourceCulture);
            }
        }
        

        internal static string LicenseCheck_Status_ReactivatingLicense {
            get {
                return ResourceManager.GetString("LicenseCheck_Status_ReactivatingLicense", resourceCulture);
            }
        }
        

        internal static string LicenseCheck_Status_StartingTrial {
            get {
                return ResourceManager.GetString("LicenseCheck_Status_StartingTrial", resourceCulture);
            }
        }
        

        internal static string LicenseCheck_Title {
            get {
                return ResourceManager.GetString("LicenseCheck_Title", resourceCulture);
            }
        }
        

        internal static string Licenses_ActivateButtonText {
            get {
                return ResourceManager.GetString("Licenses_ActivateButtonText", resourceCulture);
            }
        }
        

        internal static string Licenses_CodeColumn {
            get {
                return ResourceManager.GetString("Licenses_CodeColumn", resourceCulture);
            }
        }
        

        internal static string Licenses_Copy {
            get {
                return ResourceManager.GetString("Licenses_Copy", resourceCulture);
            }
        }
        

        internal static string Licenses_Deactivate {
            get {
                return ResourceManager.GetString("Licenses_Deactivate", resourceCulture);
            }
        }
        

        internal static string Licenses_LicenseCopiedMessage {
            get {
                return ResourceManager.GetString("Licenses_LicenseCopiedMessage", resourceCulture);
            }
        }
        

        internal static string Licenses_LicenseeColumn {
            get {
                return ResourceManager.GetString("Licenses_LicenseeColumn", resourceCulture);
            }
        }
        

        internal static string Licenses_Link_Troubleshooter {
            get {
                return ResourceManager.GetString("Licenses_Link_Troubleshooter", resourceCulture);
            }
        }
        

        internal static string Licenses_ListLabel {
            get {
                return ResourceManager.GetString("Licenses_ListLabel", resourceCulture);
            }
        }
        

        internal static string Licenses_ProductColumn {
            get {
                return ResourceManager.GetString("Licenses_ProductColumn", resourceCulture);
            }
        }
        

        internal static string Licenses_ReadableInfoTemplate {
            get {
                return ResourceManager.GetString("Licenses_ReadableInfoTemplate", resourceCulture);
            }
        }
        

        internal static string Licenses_Title {
            get {
                return ResourceManager.GetString("Licenses_Title", resourceCulture);
            }
        }
        

        internal static string LicenseTroubleshoot_Action_LicenseActivation {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_Action_LicenseActivation", resourceCulture);
            }
        }
        

        internal static string LicenseTroubleshoot_Action_LicenseDeactivation {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_Action_LicenseDeactivation", resourceCulture);
            }
        }
        

        internal static string LicenseTroubleshoot_Action_None {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_Action_None", resourceCulture);
            }
        }
        

        internal static string LicenseTroubleshoot_Action_TrialActivation {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_Action_TrialActivation", resourceCulture);
            }
        }
        

        internal static string LicenseTroubleshoot_Label_Action {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_Label_Action", resourceCulture);
            }
        }
        

        internal static string LicenseTroubleshoot_LicenseActivator_ActivationMessageSubject {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_LicenseActivator_ActivationMessageSubject", resourceCulture);
            }
        }
        

        internal static string LicenseTroubleshoot_LicenseActivator_ActivationMessageTpl {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_LicenseActivator_ActivationMessageTpl", resourceCulture);
            }
        }
        

        internal static string LicenseTroubleshoot_LicenseActivator_Button_Activate {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_LicenseActivator_Button_Activate", resourceCulture);
            }
        }
    }
}
