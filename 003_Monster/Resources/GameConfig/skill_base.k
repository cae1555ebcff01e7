ID	name	desc	skill_icon	goal	hurt_rate	range	distance	start_time	cooling	effect_1	effect_2	effect_time	hurt_times	shake_time1	shake_time2	no_doing
1001	skill1001		skill_1001	1	1	1	3		10	1001						
301001	skill301001			1	1					3010011						
302001	skill302001			1	1					3020011						
303001	skill303001			1	1					3030011						
304001	skill304001			1	1					3040011						
305001	skill305001			1	1					3050011						
