ID	name	item_id	num	flag	item_num	day_stock	day_buying_time	life_buying_time	vip_lvl	icon	des
8101	红包	112	100	1	1	10	3		1	store_112	1元红包
8102	红包	112	1000	1	10	10	3		3	store_112	10元红包
8201	金币	101	100	2	1000	10	3		0	store_101	1000金币
