ID	name	icon	atk_pec	atk_lvl	crit_pec	crit_lvl	crit_hit_pec	crit_hit_lvl	skill_pec	skill_lvl	max_lvl
31001	equip1	equip_1	1	1							10
31002	equip2	equip_2	1	1							10
31003	equip3	equip_3	1	1							10
31004	equip4	equip_4	1	1							10
