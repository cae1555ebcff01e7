Id	next_id	name	icon	mode	high	bullet_items	bullet_items_delay	speed	pet_atk	price	rate	diamond	rate2	hero_power	level	pet_lvl	pet_bullet	pet_bullet2	pet_bullet_mouth	is_paowu	fire_random
1	2	pet1	pet_1	pet_1	1			1	10	100	1.15	10	1.1	100	0	1	bullet_1	bullet_1			
2	3	pet2	pet_2	pet_2	1			1	20	200	1.15	20	1.1	100	1	2	bullet_2	bullet_2			
3	4	pet3	pet_3	pet_3	1			1	30	300	1.15	30	1.1	100	2	3	bullet_3	bullet_3			
4	5	pet4	pet_4	pet_4	1			1	40	400	1.15	40	1.1	100	3	4	bullet_4	bullet_4			
5	0	pet5	pet_5	pet_5	1			1	50	500	1.15	50	1.1	100	4	5	bullet_5	bullet_5			
