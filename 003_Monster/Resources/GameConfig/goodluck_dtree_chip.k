ID	goldchip	egg_id	name	eggicon	egg_num	vip_lvl
1	100	1		egg_1	1	0
2	200	2		egg_2	1	0
3	300	3		egg_3	1	3
